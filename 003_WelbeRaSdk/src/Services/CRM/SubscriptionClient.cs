/*
 * Reads, creates and updates CRM subscriptions under api/crm/subscriptions through the injected
 * IApiClient, and activates or deactivates them. Each call is wrapped by ExecuteApiCall into a
 * Result. Activation and deactivation are POSTs to action paths under the subscription id, and
 * both return a boolean.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.CRM.Subscriptions;

namespace WelbeRa.Sdk.Services.CRM;

public class SubscriptionClient : BaseSdkClient, ISubscriptionClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/subscriptions";

    public SubscriptionClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<SubscriptionDto>> GetCurrentAsync(CancellationToken cancellationToken = default)
    {
        // The current subscription comes from a fixed path with no id, and the request sends no
        // query object.
        return ExecuteApiCall(() => _apiClient.GetAsync<SubscriptionDto>("api/crm/subscriptions/current", null, cancellationToken))!;
    }

    public Task<Result<SubscriptionDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<SubscriptionDto>($"{BaseUrl}/{id}", null, cancellationToken))!;
    }

    public Task<Result<SubscriptionDto>> CreateAsync(CreateSubscriptionRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateSubscriptionRequest, SubscriptionDto>(BaseUrl, request, cancellationToken))!;
    }

    public Task<Result<SubscriptionDto>> UpdateAsync(Guid id, UpdateSubscriptionRequest request, CancellationToken cancellationToken = default)
    {
        // As with the other calls here, the ! operator only quiets nullability warnings and makes
        // no runtime check.
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateSubscriptionRequest, SubscriptionDto>($"{BaseUrl}/{id}", request, cancellationToken))!;
    }

    public Task<Result<bool>> ActivateAsync(Guid id, ActivateSubscriptionRequest request, CancellationToken cancellationToken = default)
    {
        // The activate request object is the POST body sent to the id's activate path.
        return ExecuteApiCall(() => _apiClient.PostAsync<ActivateSubscriptionRequest, bool>($"{BaseUrl}/{id}/activate", request, cancellationToken));
    }

    public Task<Result<bool>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Deactivation needs no input beyond the id, so an empty object is posted as the body.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/deactivate", new { }, cancellationToken));
    }
}
