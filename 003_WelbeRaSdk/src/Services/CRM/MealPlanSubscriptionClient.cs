/*
 * Wraps the meal plan subscription endpoints of the CRM API as typed calls that each return a
 * Result. Every method builds a route under one base path, hands an IApiClient call to the
 * inherited ExecuteApiCall, and returns that task without awaiting it here. Reads cover a filtered
 * paged list, a single lookup, a per-customer status and a day summary. Writes sell, cancel,
 * change delivery, record or void a meal, and delete. The class keeps no state beyond the injected
 * API client, so its methods can be called in any order.
 */
using System.Globalization;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Contracts.Enums.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.MealPlans;

namespace WelbeRa.Sdk.Services.CRM;

public class MealPlanSubscriptionClient : BaseSdkClient, IMealPlanSubscriptionClient
{
    /// <summary>
    /// Every method uses this client, and the constructor rejects null, so later calls never meet a
    /// missing client.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/meal-plan-subscriptions";

    public MealPlanSubscriptionClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<MealPlanSubscriptionDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        Guid? customerId = null,
        Guid? mealPlanId = null,
        MealPlanSubscriptionStatus? status = null,
        int? year = null,
        int? month = null,
        string? searchTerm = null,
        CancellationToken cancellationToken = default)
    {
        // The property names of this anonymous object are the only query key names handed to
        // IApiClient, so renaming a parameter here can change what the server receives; how null
        // filters are encoded is left to IApiClient.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            customerId,
            mealPlanId,
            status,
            year,
            month,
            searchTerm
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<MealPlanSubscriptionDto>>(BaseUrl, queryParams, cancellationToken));
    }

    public Task<Result<MealPlanSubscriptionDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<MealPlanSubscriptionDto>($"{BaseUrl}/{id}", null, cancellationToken));
    }

    public Task<Result<CustomerMealPlanStatusDto>> GetCustomerStatusAsync(
        Guid customerId,
        DateTime? date = null,
        CancellationToken cancellationToken = default)
    {
        // The date is sent only when one is given. It is formatted with the invariant culture as
        // year-month-day, so the time of day is dropped and the thread culture cannot change its
        // digits or separators. With no date, no query object is passed at all.
        return ExecuteApiCall(() => _apiClient.GetAsync<CustomerMealPlanStatusDto>(
            $"{BaseUrl}/customers/{customerId}/status",
            date.HasValue ? new { date = date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) } : null,
            cancellationToken));
    }

    public Task<Result<MealPlanDaySummaryDto>> GetDaySummaryAsync(DateTime? date = null, CancellationToken cancellationToken = default)
    {
        // Uses the same optional date handling as GetCustomerStatusAsync, so a null date sends no
        // query object.
        return ExecuteApiCall(() => _apiClient.GetAsync<MealPlanDaySummaryDto>(
            $"{BaseUrl}/summary",
            date.HasValue ? new { date = date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) } : null,
            cancellationToken));
    }

    public Task<Result<MealPlanSubscriptionDto>> SellAsync(SellMealPlanRequest request, CancellationToken cancellationToken = default)
    {
        // Throwing on a null body inside the delegate means ExecuteApiCall sees a failure instead
        // of a null value it could wrap as a result. CancelAsync, UpdateDeliveryAsync and
        // RecordMealAsync repeat this guard.
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<SellMealPlanRequest, MealPlanSubscriptionDto>(BaseUrl, request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no subscription"));
    }

    public Task<Result<MealPlanSubscriptionDto>> CancelAsync(
        Guid id,
        CancelMealPlanSubscriptionRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CancelMealPlanSubscriptionRequest, MealPlanSubscriptionDto>(
                $"{BaseUrl}/{id}/cancel", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no subscription"));
    }

    public Task<Result<MealPlanSubscriptionDto>> UpdateDeliveryAsync(
        Guid id,
        UpdateMealPlanDeliveryRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateMealPlanDeliveryRequest, MealPlanSubscriptionDto>(
                $"{BaseUrl}/{id}/delivery", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no subscription"));
    }

    /// <summary>
    /// Returns the redemption record created for the served meal rather than the subscription, and
    /// posts it under the subscription's meals route.
    /// </summary>
    public Task<Result<MealPlanRedemptionDto>> RecordMealAsync(
        Guid id,
        RecordMealServiceRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<RecordMealServiceRequest, MealPlanRedemptionDto>(
                $"{BaseUrl}/{id}/meals", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no meal record"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));
    }

    /// <summary>
    /// Voids one recorded meal by deleting its redemption, addressed by both the subscription id
    /// and the redemption id.
    /// </summary>
    public Task<Result<bool>> VoidMealAsync(Guid id, Guid redemptionId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}/meals/{redemptionId}", cancellationToken));
    }
}
