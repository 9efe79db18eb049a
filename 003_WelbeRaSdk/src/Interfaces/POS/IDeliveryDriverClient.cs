/*
 * Declares the SDK calls for delivery drivers: a paged, filterable listing, a list of available
 * drivers, lookup by id, create, update, and a separate status change that takes a DriverStatus
 * value. Each call returns a Result and accepts an optional cancellation token.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IDeliveryDriverClient
{
    /// <summary>
    /// When the filter is omitted, the argument is null despite the non-nullable parameter type.
    /// </summary>
    Task<Result<PaginatedList<DeliveryDriverDto>>> GetAllAsync(
        DeliveryDriverFilterRequest filter = null!,
        CancellationToken cancellationToken = default);

    Task<Result<List<DeliveryDriverDto>>> GetAvailableAsync(
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryDriverDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryDriverDto>> CreateAsync(
        CreateDeliveryDriverRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryDriverDto>> UpdateAsync(
        Guid id,
        UpdateDeliveryDriverRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryDriverDto>> UpdateStatusAsync(
        Guid id,
        DriverStatus status,
        CancellationToken cancellationToken = default);
}
