namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// One of the top point earners in the loyalty program report.
/// </summary>
public class TopLoyaltyMemberDto
{
}
