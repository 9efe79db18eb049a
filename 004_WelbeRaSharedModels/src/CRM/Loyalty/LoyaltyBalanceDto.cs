/*
 * Read model of one customer's loyalty point position: current balance, lifetime total, redeemed
 * total and upcoming expiry.
 */
namespace WelbeRa.Shared.Models.CRM.Loyalty;

public class LoyaltyBalanceDto
{
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = null!;
    public int CurrentBalance { get; set; }
    public int LifetimePoints { get; set; }
    public int PointsExpiringSoon { get; set; }
    public DateTime? NextExpiryDate { get; set; }
    public int TotalRedeemed { get; set; }
}
