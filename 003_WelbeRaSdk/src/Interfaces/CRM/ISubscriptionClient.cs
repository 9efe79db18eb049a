/*
 * Declares subscription calls: fetching the current subscription or one by id, creating, updating,
 * activating and deactivating. All results are wrapped in Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Subscriptions;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface ISubscriptionClient
{
    /// <summary>
    /// Takes no id or customer, so the interface itself does not say which subscription counts as
    /// current.
    /// </summary>
    Task<Result<SubscriptionDto>> GetCurrentAsync(CancellationToken cancellationToken = default);
    Task<Result<SubscriptionDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<SubscriptionDto>> CreateAsync(CreateSubscriptionRequest request, CancellationToken cancellationToken = default);
    Task<Result<SubscriptionDto>> UpdateAsync(Guid id, UpdateSubscriptionRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Activation carries a request body, whereas deactivation needs only the id. Both return a
    /// bool result.
    /// </summary>
    Task<Result<bool>> ActivateAsync(Guid id, ActivateSubscriptionRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default);
}
