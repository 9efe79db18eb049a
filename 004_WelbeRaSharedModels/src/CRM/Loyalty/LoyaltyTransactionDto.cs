/*
 * One entry in a customer's loyalty ledger, with its points, the balance after it, the links to an
 * order or redemption, and its expiry state.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Loyalty;

public class LoyaltyTransactionDto
{
    public Guid Id { get; set; }
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = null!;
    public LoyaltyTransactionType TransactionType { get; set; }
    public int Points { get; set; }
    public int BalanceAfter { get; set; }
    /// <summary>
    /// Kept separately from BalanceAfter, so the points still left on this entry can differ from
    /// the running account balance.
    /// </summary>
    public int RemainingPoints { get; set; }
    public Guid? OrderId { get; set; }
    public string? OrderNumber { get; set; }
    public Guid? RedemptionId { get; set; }
    public string? Reason { get; set; }
    public string? ReferenceNumber { get; set; }
    public DateTime? ExpiryDate { get; set; }
    public bool IsExpired { get; set; }
    public DateTime? ExpiredOn { get; set; }
    public DateTime CreatedOn { get; set; }
}
