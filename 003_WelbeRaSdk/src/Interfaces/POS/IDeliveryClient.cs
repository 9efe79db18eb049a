/*
 * Declares the delivery operations available through the SDK: a dashboard, reading delivery
 * assignments, creating in-house or third-party assignments, attaching a driver, moving an
 * assignment through DeliveryStatus values, and driver cash settlements kept per day. Each method
 * is asynchronous, takes an optional cancellation token and returns its data inside a Result. The
 * status-changing methods return the updated assignment rather than a bool.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IDeliveryClient
{
    Task<Result<DeliveryDashboardDto>> GetDashboardAsync(
        Guid? branchId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// When the filter is omitted, the argument is null; the null! only silences the nullable
    /// warning on the non-nullable parameter type.
    /// </summary>
    Task<Result<PaginatedList<DeliveryAssignmentDto>>> GetAssignmentsAsync(
        DeliveryAssignmentFilterRequest filter = null!,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> GetAssignmentByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> GetAssignmentByOrderIdAsync(
        Guid orderId,
        CancellationToken cancellationToken = default);

    Task<Result<List<DeliveryAssignmentDto>>> GetAssignmentsByDriverAsync(
        Guid driverId,
        DeliveryStatus? status = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes no driver identifier, unlike GetAssignmentsByDriverAsync, so no argument decides whose
    /// deliveries come back.
    /// </summary>
    Task<Result<List<DeliveryAssignmentDto>>> GetMyDeliveriesAsync(
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> CreateAssignmentAsync(
        CreateDeliveryAssignmentRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> CreateThirdPartyAssignmentAsync(
        CreateThirdPartyDeliveryRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> AssignDriverAsync(
        Guid assignmentId,
        Guid driverId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// General status setter that takes any DeliveryStatus. failureReason defaults to null, and
    /// MarkAsFailedAsync is the only MarkAs method that also carries a failure reason.
    /// </summary>
    Task<Result<DeliveryAssignmentDto>> UpdateStatusAsync(
        Guid assignmentId,
        DeliveryStatus status,
        string? failureReason = null,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> MarkAsPickedUpAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> MarkAsInTransitAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> MarkAsDeliveredAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryAssignmentDto>> MarkAsFailedAsync(
        Guid assignmentId,
        string? failureReason = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Settlement calls are keyed by a single date, not a date range. GetSettlementRecordsAsync
    /// additionally accepts an optional driverId that defaults to null.
    /// </summary>
    Task<Result<List<DriverSettlementSummaryDto>>> GetSettlementSummaryAsync(
        DateTime date,
        CancellationToken cancellationToken = default);

    Task<Result<List<DriverCashSettlementDto>>> GetSettlementRecordsAsync(
        DateTime date,
        Guid? driverId = null,
        CancellationToken cancellationToken = default);

    Task<Result<DriverCashSettlementDto>> RecordCashCollectionAsync(
        RecordDriverCashCollectionRequest request,
        CancellationToken cancellationToken = default);
}
