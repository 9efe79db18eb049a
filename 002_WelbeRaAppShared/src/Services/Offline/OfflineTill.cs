using WelbeRa.App.Shared.Models.Offline;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Everything for the till to act while offline.
/// </summary>
public sealed record OfflineTill(
    Guid BranchId,
    Guid UserId,
    Guid BusinessDayId,
    Guid? CashDrawerId,
    string DeviceCode);

/// <summary>
/// Raised when taking a sale offline is not allowed.
/// </summary>
public sealed class OfflineUnavailableException(string message) : Exception(message);
