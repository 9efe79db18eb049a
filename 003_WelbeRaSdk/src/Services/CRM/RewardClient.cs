/*
 * Wraps the CRM reward catalogue and reward redemption endpoints as typed calls that return Result
 * values. Each method builds a route, hands an IApiClient call to the inherited ExecuteApiCall and
 * returns the task unawaited. The class holds no state beyond the injected client. Rewards can be
 * fetched, listed, created, updated and switched on or off. Redemptions can be made, applied,
 * cancelled and listed for one customer.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Rewards;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// Client for Reward and RewardRedemption operations (CRM reward redemption)
/// </summary>
public class RewardClient : BaseSdkClient, IRewardClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/rewards";

    public RewardClient(IApiClient apiClient)
    {
        // Rejecting a null client here lets every method use it without a check.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<RewardDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<RewardDto>(
            $"{BaseUrl}/{id}", null, cancellationToken));
    }

    public Task<Result<PaginatedList<RewardDto>>> GetAllAsync(
        int page = 1,
        int pageSize = 20,
        bool? isActive = null,
        CancellationToken cancellationToken = default)
    {
        // The page number is sent under the name page, not pageNumber as in the promotion and meal
        // plan clients. Keep this property name if the parameter is renamed, because the anonymous
        // object's names are what IApiClient receives.
        var queryParams = new { page, pageSize, isActive };
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<RewardDto>>(
            BaseUrl, queryParams, cancellationToken));
    }

    public Task<Result<IEnumerable<RewardDto>>> GetActiveRewardsAsync(CancellationToken cancellationToken = default)
    {
        // Active rewards are read from the catalog route, which takes no filter or paging.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<RewardDto>>(
            "api/crm/rewards/catalog", null, cancellationToken));
    }

    /// <summary>
    /// Only the customer id in the path selects the rewards, and no query object is sent.
    /// </summary>
    public Task<Result<IEnumerable<RewardDto>>> GetAvailableForCustomerAsync(Guid customerId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<RewardDto>>(
            $"{BaseUrl}/customers/{customerId}/available",
            null,
            cancellationToken));
    }

    public Task<Result<RewardDto>> CreateAsync(CreateRewardRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateRewardRequest, RewardDto>(
            BaseUrl,
            request,
            cancellationToken));
    }

    public Task<Result<RewardDto>> UpdateAsync(Guid id, UpdateRewardRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateRewardRequest, RewardDto>(
            $"{BaseUrl}/{id}",
            request,
            cancellationToken));
    }

    public Task<Result<bool>> ActivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Activation posts a null body and gets back only a bool, not the updated reward;
        // DeactivateAsync works the same way.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
            $"{BaseUrl}/{id}/activate",
            null,
            cancellationToken));
    }

    public Task<Result<bool>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
            $"{BaseUrl}/{id}/deactivate",
            null,
            cancellationToken));
    }

    public Task<Result<RewardRedemptionDto>> RedeemAsync(RedeemRewardRequest request, CancellationToken cancellationToken = default)
    {
        // Redeem and apply use fixed routes with no id in the path, so whatever identifies the
        // reward or redemption has to travel in the request object.
        return ExecuteApiCall(() => _apiClient.PostAsync<RedeemRewardRequest, RewardRedemptionDto>(
            "api/crm/rewards/redeem",
            request,
            cancellationToken));
    }

    public Task<Result<RewardRedemptionDto>> ApplyRedemptionAsync(ApplyRedemptionRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<ApplyRedemptionRequest, RewardRedemptionDto>(
            "api/crm/rewards/redemptions/apply",
            request,
            cancellationToken));
    }

    public Task<Result<bool>> CancelRedemptionAsync(Guid redemptionId, CancellationToken cancellationToken = default)
    {
        // Cancellation is a delete on the redemption's own route, keyed only by the redemption id,
        // with no reward id.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>(
            $"{BaseUrl}/redemptions/{redemptionId}",
            cancellationToken));
    }

    public Task<Result<IEnumerable<RewardRedemptionDto>>> GetCustomerRedemptionsAsync(Guid customerId, CancellationToken cancellationToken = default)
    {
        // Returns a customer's redemptions as a plain sequence with no paging.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<RewardRedemptionDto>>(
            $"{BaseUrl}/customers/{customerId}/redemptions",
            null,
            cancellationToken));
    }
}
