namespace WelbeRa.Shared.Models.Finance.CostCenters;

/// <summary>
/// Paging and filter options for listing cost center records.
/// </summary>
public class CostCenterFilterRequest
{
}
