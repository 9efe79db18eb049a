/*
 * Defaults to the 30 days before today through today, with no branch filter set.
 */
namespace WelbeRa.Shared.Models.Books.Reports;

public class ProfitLossFilterRequest
{
    public DateTime FromDate { get; set; } = DateTime.Today.AddDays(-30);
    public DateTime ToDate { get; set; } = DateTime.Today;
    public Guid? BranchId { get; set; }
}
