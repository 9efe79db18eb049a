namespace WelbeRa.Shared.Models.Finance.CostCenters;

/// <summary>
/// Short form of a cost center, for lists.
/// </summary>
public class CostCenterSummaryDto
{
}
