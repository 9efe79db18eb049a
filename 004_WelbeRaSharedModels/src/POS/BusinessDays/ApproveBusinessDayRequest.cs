/*
 * Manager notes and an optional approving manager id for a business-day approval.
 */
namespace WelbeRa.Shared.Models.POS.BusinessDays;

public class ApproveBusinessDayRequest
{
    public string? ManagerNotes { get; set; }
    public Guid? ManagerUserId { get; set; }
}
