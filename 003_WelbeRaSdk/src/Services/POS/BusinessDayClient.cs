/*
 * Calls the POS business-day endpoints to read a day by id or the branch's current day, and to
 * list days by branch, date range, status or review state. It also opens, closes, approves and
 * auto-closes days. Every method asks IApiClient to deserialize the server's own Result envelope
 * and returns it directly, without ExecuteApiCall. Nothing in this class catches what the API
 * client throws, so any exception reaches the caller. Routes are BaseUrl plus either a branch id
 * or a business-day id in the path.
 */
using System.Globalization;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Sdk.Services.POS;

public class BusinessDayClient : BaseSdkClient, IBusinessDayClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/business-days";

    public BusinessDayClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<BusinessDayDto>> GetByIdAsync(
        Guid businessDayId,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<BusinessDayDto>>(
            $"{BaseUrl}/{businessDayId}",
            null,
            cancellationToken);
    }

    /// <summary>
    /// The envelope's data is typed as nullable, so callers must check Data for null even when the
    /// call itself goes through.
    /// </summary>
    public async Task<Result<BusinessDayDto?>> GetOpenBusinessDayAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<BusinessDayDto?>>(
            $"{BaseUrl}/branch/{branchId}/current",
            null,
            cancellationToken);
    }

    public async Task<Result<List<BusinessDayListDto>>> GetByBranchAsync(
        Guid branchId,
        DateOnly? fromDate = null,
        DateOnly? toDate = null,
        BusinessDayStatus? status = null,
        CancellationToken cancellationToken = default)
    {
        // Dates are written as four-digit year, month and day with the invariant culture, so the
        // text does not depend on the machine's regional settings. status is sent as the enum
        // member's name rather than its number. Any filter left null stays null in this object.
        var queryParams = new
        {
            fromDate = fromDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            toDate = toDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            status = status?.ToString()
        };

        return await _apiClient.GetAsync<Result<List<BusinessDayListDto>>>(
            $"{BaseUrl}/branch/{branchId}",
            queryParams,
            cancellationToken);
    }

    public async Task<Result<List<BusinessDayListDto>>> GetRecentAsync(
        Guid branchId,
        int count = 7,
        CancellationToken cancellationToken = default)
    {
        // count defaults to 7 and is not checked here, so zero or negative values reach the server
        // unchanged.
        var queryParams = new { count };

        return await _apiClient.GetAsync<Result<List<BusinessDayListDto>>>(
            $"{BaseUrl}/branch/{branchId}/recent",
            queryParams,
            cancellationToken);
    }

    /// <summary>
    /// This route is not scoped to a branch, because no branch id goes into it.
    /// </summary>
    public async Task<Result<List<BusinessDayListDto>>> GetPendingReviewAsync(
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<List<BusinessDayListDto>>>(
            $"{BaseUrl}/pending-review",
            null,
            cancellationToken);
    }

    public async Task<Result<BusinessDayOpenInfoDto>> GetOpenInfoAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<BusinessDayOpenInfoDto>>(
            $"{BaseUrl}/branch/{branchId}/open-info",
            null,
            cancellationToken);
    }

    /// <summary>
    /// Opening a day is addressed by branch, while closing and approving are addressed by the
    /// business-day id they act on.
    /// </summary>
    public async Task<Result<BusinessDayDto>> OpenBusinessDayAsync(
        Guid branchId,
        OpenBusinessDayRequest request,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<OpenBusinessDayRequest, Result<BusinessDayDto>>(
            $"{BaseUrl}/branch/{branchId}/open",
            request,
            cancellationToken);
    }

    public async Task<Result<BusinessDayCloseResultDto>> CloseBusinessDayAsync(
        Guid businessDayId,
        CloseBusinessDayRequest request,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<CloseBusinessDayRequest, Result<BusinessDayCloseResultDto>>(
            $"{BaseUrl}/{businessDayId}/close",
            request,
            cancellationToken);
    }

    public async Task<Result<BusinessDayDto>> ApproveBusinessDayAsync(
        Guid businessDayId,
        ApproveBusinessDayRequest request,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<ApproveBusinessDayRequest, Result<BusinessDayDto>>(
            $"{BaseUrl}/{businessDayId}/approve",
            request,
            cancellationToken);
    }

    public async Task<Result<List<BusinessDayListDto>>> GetStaleBusinessDaysAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<List<BusinessDayListDto>>>(
            $"{BaseUrl}/branch/{branchId}/stale",
            null,
            cancellationToken);
    }

    public async Task<Result<AutoCloseStaleDaysResult>> AutoCloseStaleBusinessDaysAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        // The request has no body, so the branch id in the path is all the server receives.
        return await _apiClient.PostAsync<object, Result<AutoCloseStaleDaysResult>>(
            $"{BaseUrl}/branch/{branchId}/auto-close-stale",
            null,
            cancellationToken);
    }

    public async Task<Result<List<BusinessDayListDto>>> GetAutoClosedPendingReviewAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<List<BusinessDayListDto>>>(
            $"{BaseUrl}/branch/{branchId}/auto-closed-pending-review",
            null,
            cancellationToken);
    }
}
