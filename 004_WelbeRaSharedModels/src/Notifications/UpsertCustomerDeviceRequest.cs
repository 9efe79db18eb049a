namespace WelbeRa.Shared.Models.Notifications;

/// <summary>
/// Request to upsert a mobile device’s FCM token for anonymous or signed-in customer push notifications.
/// </summary>
public sealed class UpsertCustomerDeviceRequest
{
    /// <summary>
    /// DeviceId and FcmToken are non-null through null! only; nothing here checks that they are
    /// present.
    /// </summary>
    public string DeviceId { get; set; } = null!;
    public string FcmToken { get; set; } = null!;
    /// <summary>
    /// <c>Android</c> or <c>iOS</c> (optional).
    /// </summary>
    public string? Platform { get; set; }
}
