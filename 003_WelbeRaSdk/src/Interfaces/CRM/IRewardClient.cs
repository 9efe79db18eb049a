/*
 * Declares reward-catalogue management and the redemption flow. Rewards are listed, created,
 * updated and toggled active. They are then redeemed, redemptions are applied or cancelled, and a
 * customer's redemptions can be fetched by customer id.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Rewards;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface IRewardClient
{
    Task<Result<RewardDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Paging uses page and pageSize, defaulting to 1 and 20. A null isActive sends no active
    /// filter.
    /// </summary>
    Task<Result<PaginatedList<RewardDto>>> GetAllAsync(int page = 1, int pageSize = 20, bool? isActive = null, CancellationToken cancellationToken = default);
    Task<Result<IEnumerable<RewardDto>>> GetActiveRewardsAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes a customer id and returns a plain sequence, unlike the paged GetAllAsync.
    /// </summary>
    Task<Result<IEnumerable<RewardDto>>> GetAvailableForCustomerAsync(Guid customerId, CancellationToken cancellationToken = default);
    Task<Result<RewardDto>> CreateAsync(CreateRewardRequest request, CancellationToken cancellationToken = default);
    Task<Result<RewardDto>> UpdateAsync(Guid id, UpdateRewardRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// The activation toggles return a bool result instead of the updated reward.
    /// </summary>
    Task<Result<bool>> ActivateAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Redeem and apply both return a redemption DTO. Cancelling takes the redemption id rather
    /// than a reward id.
    /// </summary>
    Task<Result<RewardRedemptionDto>> RedeemAsync(RedeemRewardRequest request, CancellationToken cancellationToken = default);
    Task<Result<RewardRedemptionDto>> ApplyRedemptionAsync(ApplyRedemptionRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> CancelRedemptionAsync(Guid redemptionId, CancellationToken cancellationToken = default);
    Task<Result<IEnumerable<RewardRedemptionDto>>> GetCustomerRedemptionsAsync(Guid customerId, CancellationToken cancellationToken = default);
}
