/*
 * Wraps the delivery endpoints of the POS API for SDK callers. Each method builds a route and,
 * where needed, a query object or request body, then hands one IApiClient call to the inherited
 * ExecuteApiCall and returns its Result. The methods cover the dashboard read, assignment reads
 * and state changes, and daily driver cash settlement. Apart from the injected client no state is
 * kept between calls, so the methods can be called in any order.
 */
using System.Globalization;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;

namespace WelbeRa.Sdk.Services.POS;

public class DeliveryClient : BaseSdkClient, IDeliveryClient
{
    /// <summary>
    /// The one transport for every request; the constructor rejects null, so no method has to check
    /// it again.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Only some routes use this prefix; the dashboard, list, create, my-deliveries and settlement
    /// routes spell the same path out in full, so changing it here does not move them.
    /// </summary>
    private const string BaseUrl = "api/pos/delivery";

    public DeliveryClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    #region Dashboard

    public Task<Result<DeliveryDashboardDto>> GetDashboardAsync(
        Guid? branchId = null,
        CancellationToken cancellationToken = default)
    {
        // With no branch the query object stays null; a branch id gives a single BranchId entry.
        var queryParams = branchId.HasValue 
            ? new { BranchId = branchId }
            : null;

        return ExecuteApiCall(() => _apiClient.GetAsync<DeliveryDashboardDto>(
            $"api/pos/delivery/dashboard", queryParams, cancellationToken));
    }

    #endregion

    #region Assignments

    public Task<Result<PaginatedList<DeliveryAssignmentDto>>> GetAssignmentsAsync(
        DeliveryAssignmentFilterRequest? filter = null,
        CancellationToken cancellationToken = default)
    {
        // A null filter sends no query object. Otherwise each field is copied by name, so a new
        // filter property is not sent until it is added here too. The two dates are cut to
        // yyyy-MM-dd with the invariant culture, which drops the time of day and keeps the text
        // the same under any current culture.
        var queryParams = filter == null ? null : new
        {
            filter.SearchTerm,
            filter.BranchId,
            filter.Status,
            filter.DriverId,
            filter.ZoneId,
            filter.ThirdPartyProvider,
            filter.IsThirdParty,
            FromDate = filter.FromDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            ToDate = filter.ToDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            filter.PageNumber,
            filter.PageSize,
            filter.SortBy,
            filter.SortDescending
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<DeliveryAssignmentDto>>(
            $"api/pos/delivery/assignments", queryParams, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> GetAssignmentByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{id}", null, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> GetAssignmentByOrderIdAsync(
        Guid orderId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/by-order/{orderId}", null, cancellationToken));
    }

    public Task<Result<List<DeliveryAssignmentDto>>> GetAssignmentsByDriverAsync(
        Guid driverId,
        DeliveryStatus? status = null,
        CancellationToken cancellationToken = default)
    {
        // Status is added only when given; without it the query object is null and only the driver
        // id in the route narrows the result.
        var queryParams = status.HasValue ? new { Status = status } : null;
        
        return ExecuteApiCall(() => _apiClient.GetAsync<List<DeliveryAssignmentDto>>(
            $"{BaseUrl}/assignments/by-driver/{driverId}", queryParams, cancellationToken));
    }

    public Task<Result<List<DeliveryAssignmentDto>>> GetMyDeliveriesAsync(
        CancellationToken cancellationToken = default)
    {
        // The route takes no driver id, unlike the by-driver route above.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<DeliveryAssignmentDto>>(
            "api/pos/delivery/assignments/my-deliveries", null, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> CreateAssignmentAsync(
        CreateDeliveryAssignmentRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateDeliveryAssignmentRequest, DeliveryAssignmentDto>(
            "api/pos/delivery/assignments", request, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> CreateThirdPartyAssignmentAsync(
        CreateThirdPartyDeliveryRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateThirdPartyDeliveryRequest, DeliveryAssignmentDto>(
            "api/pos/delivery/assignments/third-party", request, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> AssignDriverAsync(
        Guid assignmentId,
        Guid driverId,
        CancellationToken cancellationToken = default)
    {
        // The assignment id goes into both the route and the body, so the two always agree.
        var request = new AssignDriverRequest
        {
            DeliveryAssignmentId = assignmentId,
            DriverId = driverId
        };

        return ExecuteApiCall(() => _apiClient.PostAsync<AssignDriverRequest, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/assign-driver", request, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> UpdateStatusAsync(
        Guid assignmentId,
        DeliveryStatus status,
        string? failureReason = null,
        CancellationToken cancellationToken = default)
    {
        // FailureReason is sent as given, including null for statuses that carry no reason.
        var request = new UpdateDeliveryStatusRequest
        {
            DeliveryAssignmentId = assignmentId,
            Status = status,
            FailureReason = failureReason
        };

        return ExecuteApiCall(() => _apiClient.PostAsync<UpdateDeliveryStatusRequest, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/status", request, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> MarkAsPickedUpAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default)
    {
        // This and the next two shortcuts post an empty object as body, so the target state is
        // carried by the route alone, whereas UpdateStatusAsync carries it in the body.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/picked-up", new { }, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> MarkAsInTransitAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/in-transit", new { }, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> MarkAsDeliveredAsync(
        Guid assignmentId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/delivered", new { }, cancellationToken));
    }

    public Task<Result<DeliveryAssignmentDto>> MarkAsFailedAsync(
        Guid assignmentId,
        string? failureReason = null,
        CancellationToken cancellationToken = default)
    {
        // The reason is the only body field and may be null.
        var request = new { FailureReason = failureReason };
        
        return ExecuteApiCall(() => _apiClient.PostAsync<object, DeliveryAssignmentDto>(
            $"{BaseUrl}/assignments/{assignmentId}/failed", request, cancellationToken));
    }

    #endregion

    #region Driver Settlement

    public Task<Result<List<DriverSettlementSummaryDto>>> GetSettlementSummaryAsync(
        DateTime date,
        CancellationToken cancellationToken = default)
    {
        // Only the calendar date is sent, in invariant yyyy-MM-dd form; the time of day in the
        // argument is ignored.
        var queryParams = new { Date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };
        
        return ExecuteApiCall(() => _apiClient.GetAsync<List<DriverSettlementSummaryDto>>(
            $"api/pos/delivery/settlement/summary", queryParams, cancellationToken));
    }

    public Task<Result<List<DriverCashSettlementDto>>> GetSettlementRecordsAsync(
        DateTime date,
        Guid? driverId = null,
        CancellationToken cancellationToken = default)
    {
        // Unlike the optional filters above, DriverId is always part of the query object, even
        // when it is null.
        var queryParams = new
        {
            Date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            DriverId = driverId
        };
        
        return ExecuteApiCall(() => _apiClient.GetAsync<List<DriverCashSettlementDto>>(
            $"api/pos/delivery/settlement/records", queryParams, cancellationToken));
    }

    public Task<Result<DriverCashSettlementDto>> RecordCashCollectionAsync(
        RecordDriverCashCollectionRequest request,
        CancellationToken cancellationToken = default)
    {
        // The caller's request is posted unchanged and the resulting settlement record is
        // returned.
        return ExecuteApiCall(() => _apiClient.PostAsync<RecordDriverCashCollectionRequest, DriverCashSettlementDto>(
            $"api/pos/delivery/settlement/collect", request, cancellationToken));
    }

    #endregion
}
