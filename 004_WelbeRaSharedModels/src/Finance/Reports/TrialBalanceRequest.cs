namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the trial balance call.
/// </summary>
public class TrialBalanceRequest
{
}
