namespace WelbeRa.Shared.Models.Finance.CostCenters;

/// <summary>
/// A cost center as the API returns it.
/// </summary>
public class CostCenterDto
{
}
