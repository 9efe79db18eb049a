using WelbeRa.Shared.Models.Common;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;
using WelbeRa.Shared.Models.Inventory.StockAlerts;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client for stock alerts. None of its calls takes a cancellation token. Expiry alerts default to
/// a 30-day window, and by default both alert lists include out-of-stock or expired stock. The send
/// calls default sendEmails to true.
/// </summary>
public interface IStockAlertClient
{
    /// <summary>
    /// Gets all current low stock alerts.
    /// </summary>
    Task<Result<List<LowStockAlertDto>>> GetLowStockAlertsAsync(
        Guid? warehouseId = null,
        bool includeOutOfStock = true);

    /// <summary>
    /// Gets all current expiry alerts.
    /// </summary>
    Task<Result<List<ExpiryAlertDto>>> GetExpiryAlertsAsync(
        Guid? warehouseId = null,
        int daysUntilExpiry = 30,
        bool includeExpired = true);

    /// <summary>
    /// Gets the complete alert history with pagination and filters.
    /// </summary>
    Task<Result<PaginatedList<StockAlertHistoryDto>>> GetAlertHistoryAsync(
        StockAlertFilterRequest filter);

    /// <summary>
    /// Manually triggers the sending of low stock alert emails.
    /// </summary>
    Task<Result<SendAlertsResult>> SendLowStockAlertsAsync(bool sendEmails = true);

    /// <summary>
    /// Manually triggers the sending of expiry alert emails.
    /// </summary>
    Task<Result<SendAlertsResult>> SendExpiryAlertsAsync(bool sendEmails = true);

    /// <summary>
    /// Resolves a stock alert.
    /// </summary>
    Task<Result<StockAlertHistoryDto>> ResolveAlertAsync(
        Guid id,
        string? resolutionNotes = null);
}
