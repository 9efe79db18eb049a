namespace WelbeRa.Shared.Models.Finance.CostCenters;

/// <summary>
/// Changes to an existing cost center.
/// </summary>
public class UpdateCostCenterRequest
{
}
