namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// How many feedback entries gave one rating, in the feedback analysis report.
/// </summary>
public class RatingDistributionDto
{
}
