/*
 * Models for POS terminals: registration sends a device key, branch, platform and app version;
 * heartbeats report pending and rejected counts and when the device went offline; the device
 * record combines these with its number, code and last order number.
 */
namespace WelbeRa.Shared.Models.POS.Devices;

public class PosDeviceDto
{
    public Guid Id { get; set; }
    public Guid DeviceKey { get; set; }
    public int Number { get; set; }
    public string Code { get; set; } = string.Empty;
    public Guid BranchId { get; set; }
    public string? Platform { get; set; }
    public string? AppVersion { get; set; }
    public DateTime LastSeenAt { get; set; }
    public int LastOrderNumber { get; set; }

    public int PendingCount { get; set; }
    public int RejectedCount { get; set; }
    public DateTime? OfflineSince { get; set; }
    public DateTime? LastHeartbeatAt { get; set; }
    public bool HasUnsyncedWork { get; set; }
    public bool IsSilent { get; set; }
}

public class PosDeviceHeartbeatRequest
{
    /// <summary>
    /// DeviceKey, not Id, names the device in heartbeats and registration.
    /// </summary>
    public Guid DeviceKey { get; set; }
    public int PendingCount { get; set; }
    public int RejectedCount { get; set; }
    public DateTime? OfflineSince { get; set; }
}

public class RegisterPosDeviceRequest
{
    public Guid DeviceKey { get; set; }
    public Guid BranchId { get; set; }
    public string? Platform { get; set; }
    public string? AppVersion { get; set; }
}
