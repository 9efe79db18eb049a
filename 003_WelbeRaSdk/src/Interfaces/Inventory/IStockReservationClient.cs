using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockReservations;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for stock reservation operations.
/// </summary>
public interface IStockReservationClient
{
    /// <summary>
    /// Creates a new stock reservation.
    /// </summary>
    Task<Result<StockReservationDto>> CreateAsync(
        CreateStockReservationRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an existing stock reservation.
    /// </summary>
    Task<Result<StockReservationDto>> UpdateAsync(
        Guid id,
        UpdateStockReservationRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a stock reservation by ID.
    /// </summary>
    Task<Result<StockReservationDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a paginated list of stock reservations.
    /// </summary>
    Task<Result<PaginatedList<StockReservationDto>>> GetListAsync(
        StockReservationFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Releases a stock reservation (returns stock to available).
    /// </summary>
    Task<Result<StockReservationDto>> ReleaseAsync(
        Guid id,
        string? releaseReason = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Consumes a stock reservation (marks stock as consumed).
    /// </summary>
    Task<Result<StockReservationDto>> ConsumeAsync(
        Guid id,
        decimal quantity,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a stock reservation.
    /// </summary>
    Task<Result<StockReservationDto>> CancelAsync(
        Guid id,
        string? cancelReason = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets active stock reservations, optionally filtered by warehouse, product or variant.
    /// </summary>
    Task<Result<List<StockReservationDto>>> GetActiveReservationsAsync(
        Guid? warehouseId = null,
        Guid? productId = null,
        Guid? productVariantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets stock reservations that expire within the given number of hours.
    /// </summary>
    Task<Result<List<StockReservationDto>>> GetExpiringReservationsAsync(
        int hoursUntilExpiry = 24,
        CancellationToken cancellationToken = default);
}
