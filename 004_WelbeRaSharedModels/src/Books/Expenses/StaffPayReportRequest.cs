/*
 * Filters a staff pay report by date range, and optionally by branch and payee.
 */
namespace WelbeRa.Shared.Models.Books.Expenses;

public class StaffPayReportRequest
{
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public Guid? BranchId { get; set; }
    public Guid? PaidToUserId { get; set; }
}
