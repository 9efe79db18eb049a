/*
 * Client for meal plans: list, fetch, create, update, activate and delete, each routed under
 * BaseUrl through the inherited ExecuteApiCall. Create, update and activate turn a null response
 * into an InvalidOperationException inside the awaited lambda. ExecuteApiCall therefore meets an
 * empty reply as a thrown error rather than a successful null. UpdateAsync also rejects mismatched
 * ids before any request is sent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.MealPlans;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// SDK client for Meal Plan operations.
/// </summary>
public class MealPlanClient : BaseSdkClient, IMealPlanClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/meal-plans";

    public MealPlanClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<MealPlanDto>>> GetAllAsync(bool includeInactive = false, CancellationToken cancellationToken = default)
    {
        // includeInactive defaults to false and is sent as a query value even in that case.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<MealPlanDto>>(BaseUrl, new { includeInactive }, cancellationToken));
    }

    public Task<Result<MealPlanDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<MealPlanDto>($"{BaseUrl}/{id}", cancellationToken: cancellationToken));
    }

    public Task<Result<MealPlanDto>> CreateAsync(CreateMealPlanRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateMealPlanRequest, MealPlanDto>(BaseUrl, request, cancellationToken)
                ?? throw new InvalidOperationException("API returned no meal plan"));
    }

    public Task<Result<MealPlanDto>> UpdateAsync(Guid id, UpdateMealPlanRequest request, CancellationToken cancellationToken = default)
    {
        // Example: a route id A with request.Id B returns a Failure result at once, and PutAsync
        // is never called.
        if (id != request.Id)
        {
            return Task.FromResult(Result<MealPlanDto>.Failure("Meal plan ID in URL does not match request body"));
        }

        return ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateMealPlanRequest, MealPlanDto>($"{BaseUrl}/{id}", request, cancellationToken)
                ?? throw new InvalidOperationException("API returned no meal plan"));
    }

    public Task<Result<MealPlanDto>> ActivateAsync(Guid id, bool activate, CancellationToken cancellationToken = default)
    {
        // The bool itself is the whole request body; the route stays the same for true and false.
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<bool, MealPlanDto>($"{BaseUrl}/{id}/activate", activate, cancellationToken)
                ?? throw new InvalidOperationException("API returned no meal plan"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The bool returned is the server's answer as given; unlike the methods above, no response
        // check is added here.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));
    }
}
