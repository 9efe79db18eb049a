namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Customer count of one segment in the segmentation report.
/// </summary>
public class SegmentDistributionDto
{
}
