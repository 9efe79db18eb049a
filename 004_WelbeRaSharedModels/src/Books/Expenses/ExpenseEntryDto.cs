/*
 * Returns one recorded expense with audit fields from AuditableDto, adding display names for
 * category, branch and payee beside their ids. BranchId and PaidToUserId are nullable, so
 * consumers must handle entries with no branch or payee.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Books.Expenses;

public class ExpenseEntryDto : AuditableDto
{
    public DateTime EntryDate { get; set; }
    public Guid CategoryId { get; set; }
    public string? CategoryName { get; set; }
    public decimal Amount { get; set; }
    public string? VendorName { get; set; }
    public Guid? BranchId { get; set; }
    public string? BranchName { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
    public bool IsStaffPay { get; set; }
    public Guid? PaidToUserId { get; set; }
    public string? PaidToName { get; set; }
    public decimal? Hours { get; set; }
    public bool PaidFromDrawer { get; set; }
}
