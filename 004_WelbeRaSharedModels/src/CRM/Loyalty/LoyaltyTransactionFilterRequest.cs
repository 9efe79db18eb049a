/*
 * Optional filters for listing loyalty transactions, with paging that defaults to page 1 and 20
 * items.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Loyalty;

public class LoyaltyTransactionFilterRequest
{
    public Guid? CustomerId { get; set; }
    public LoyaltyTransactionType? TransactionType { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}
