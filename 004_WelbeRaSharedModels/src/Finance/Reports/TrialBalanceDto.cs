namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// A trial balance as the API returns it.
/// </summary>
public class TrialBalanceDto
{
}
