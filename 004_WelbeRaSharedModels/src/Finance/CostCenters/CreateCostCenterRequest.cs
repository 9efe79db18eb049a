namespace WelbeRa.Shared.Models.Finance.CostCenters;

/// <summary>
/// Input for creating a cost center.
/// </summary>
public class CreateCostCenterRequest
{
}
