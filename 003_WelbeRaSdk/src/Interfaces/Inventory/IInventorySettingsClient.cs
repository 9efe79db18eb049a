using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Settings;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for inventory settings operations.
/// Provides access to the consolidated InventorySettings (inventory.*) which includes
/// all Quality module settings (inspection, stock count, reservation, alert, returns).
/// </summary>
public interface IInventorySettingsClient
{
    /// <summary>
    /// Gets the inventory settings.
    /// </summary>
    Task<Result<InventorySettingsDto>> GetAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates the inventory settings.
    /// </summary>
    Task<Result<InventorySettingsDto>> UpdateAsync(
        UpdateInventorySettingsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the stock count settings (extracted from inventory.* InventorySettings).
    /// </summary>
    Task<Result<StockCountSettingsDto>> GetStockCountSettingsAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the reservation settings (extracted from inventory.* InventorySettings).
    /// </summary>
    Task<Result<ReservationSettingsDto>> GetReservationSettingsAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the alert settings (extracted from inventory.* InventorySettings).
    /// </summary>
    Task<Result<AlertSettingsDto>> GetAlertSettingsAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the returns settings (extracted from inventory.* InventorySettings).
    /// </summary>
    Task<Result<ReturnsSettingsDto>> GetReturnsSettingsAsync(
        CancellationToken cancellationToken = default);
}
