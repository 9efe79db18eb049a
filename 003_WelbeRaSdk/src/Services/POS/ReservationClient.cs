/*
 * Maps reservation lookups and state changes to api/pos/reservations through an injected
 * IApiClient. Each method builds its path and any body, then hands the request to the inherited
 * ExecuteApiCall as a delegate. The request therefore starts only when ExecuteApiCall invokes it,
 * and the outcome reaches the caller as a Result. The constructor rejects a null IApiClient, so
 * later calls use the field without a check.
 */
using System.Globalization;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Reservations;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// SDK client for managing reservations
/// </summary>
public class ReservationClient : BaseSdkClient, IReservationClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/reservations";

    public ReservationClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<ReservationDto?>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<ReservationDto?>($"{BaseUrl}/{id}", cancellationToken: cancellationToken));
    }

    public Task<Result<List<ReservationDto>>> GetByDateAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default)
    {
        // Formatting with the invariant culture as yyyy-MM-dd drops the time of day, and the
        // current culture's calendar cannot change the digits in the path.
        var dateStr = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ReservationDto>>($"{BaseUrl}/date/{dateStr}?branchId={branchId}", cancellationToken: cancellationToken));
    }

    public Task<Result<List<ReservationDto>>> GetUpcomingAsync(Guid branchId, int hoursAhead = 4, CancellationToken cancellationToken = default)
    {
        // hoursAhead is not checked here, so zero or negative values go to the server unchanged.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ReservationDto>>($"{BaseUrl}/upcoming?branchId={branchId}&hoursAhead={hoursAhead}", cancellationToken: cancellationToken));
    }

    public Task<Result<ReservationDto>> CreateAsync(CreateReservationDto request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateReservationDto, ReservationDto>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<ReservationDto>> ConfirmAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The endpoint needs only the id, so an empty anonymous object fills PostAsync's body
        // argument.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, ReservationDto>($"{BaseUrl}/{id}/confirm", new { }, cancellationToken));
    }

    public Task<Result<ReservationDto>> SeatAsync(Guid id, Guid tableId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<SeatReservationDto, ReservationDto>(
            $"{BaseUrl}/{id}/seat",
            new SeatReservationDto { TableId = tableId },
            cancellationToken));
    }

    public Task<Result<ReservationDto>> CancelAsync(Guid id, string? reason = null, CancellationToken cancellationToken = default)
    {
        // A null reason is passed through inside the body rather than omitted.
        return ExecuteApiCall(() => _apiClient.PostAsync<CancelReservationDto, ReservationDto>(
            $"{BaseUrl}/{id}/cancel",
            new CancelReservationDto { Reason = reason },
            cancellationToken));
    }
}
