namespace WelbeRa.Shared.Models.CRM.Rewards;

/// <summary>
/// Detailed reward information with redemption stats
/// </summary>
public class RewardDetailDto : RewardDto
{
    /// <summary>
    /// Adds redemption totals to the fields inherited from RewardDto.
    /// </summary>
    public int TotalRedemptions { get; set; }
    public decimal TotalValueRedeemed { get; set; }
}
