/*
 * Defines the messages for the reward catalogue and its redemption flow: create and update a
 * reward, redeem one for a customer, return the redemption record, and apply a redemption code to
 * an order. RewardRedemptionDto ties these together through CustomerId and RewardId, and through
 * the nullable UsedAt and UsedOnOrderId it links the order the redemption was used on.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Rewards;

/// <summary>
/// Create reward request
/// </summary>
public class CreateRewardRequest
{
    /// <summary>
    /// The null! initializer lets the non-nullable Name compile without a value, but a new instance
    /// still holds null until a caller sets it.
    /// </summary>
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public RewardType RewardType { get; set; }
    public int PointsCost { get; set; }
    public decimal? DiscountValue { get; set; }
    public decimal? DiscountPercent { get; set; }
    public DateTime? ValidFrom { get; set; }
    public DateTime? ValidUntil { get; set; }
    public int? MaxRedemptionsTotal { get; set; }
    public int? MaxRedemptionsPerCustomer { get; set; }
    public string? ImageUrl { get; set; }
    public int SortOrder { get; set; }
    public string? TermsAndConditions { get; set; }
    public Guid? MenuItemId { get; set; }
}

/// <summary>
/// Update reward request
/// </summary>
public class UpdateRewardRequest
{
    /// <summary>
    /// Mirrors CreateRewardRequest but carries no RewardType, so the reward's type cannot be
    /// changed through this request.
    /// </summary>
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public int PointsCost { get; set; }
    public decimal? DiscountValue { get; set; }
    public decimal? DiscountPercent { get; set; }
    public DateTime? ValidFrom { get; set; }
    public DateTime? ValidUntil { get; set; }
    public int? MaxRedemptionsTotal { get; set; }
    public int? MaxRedemptionsPerCustomer { get; set; }
    public string? ImageUrl { get; set; }
    public int SortOrder { get; set; }
    public string? TermsAndConditions { get; set; }
    public Guid? MenuItemId { get; set; }
}

/// <summary>
/// Redeem reward request
/// </summary>
public class RedeemRewardRequest
{
    public Guid CustomerId { get; set; }
    public Guid RewardId { get; set; }
}

/// <summary>
/// Reward redemption response
/// </summary>
public class RewardRedemptionDto
{
    public Guid Id { get; set; }
    public Guid CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public Guid RewardId { get; set; }
    public string? RewardName { get; set; }
    public int PointsRedeemed { get; set; }
    public RedemptionStatus Status { get; set; }
    /// <summary>
    /// RedemptionCode is declared non-nullable but is null on a fresh instance through null!.
    /// UsedAt and the UsedOnOrder fields are nullable, which leaves room for a redemption with no
    /// order attached.
    /// </summary>
    public string RedemptionCode { get; set; } = null!;
    public decimal? RewardValue { get; set; }
    public DateTime RedeemedAt { get; set; }
    public DateTime? UsedAt { get; set; }
    public DateTime? ExpiresAt { get; set; }
    public Guid? UsedOnOrderId { get; set; }
    public string? UsedOnOrderNumber { get; set; }
}

/// <summary>
/// Apply redemption request
/// </summary>
public class ApplyRedemptionRequest
{
    public string RedemptionCode { get; set; } = null!;
    public Guid OrderId { get; set; }
}
