namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// One customer's RFM (recency, frequency, monetary) score in the segmentation report.
/// </summary>
public class RfmScoreDto
{
}
