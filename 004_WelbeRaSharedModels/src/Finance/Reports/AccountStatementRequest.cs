namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the account statement call.
/// </summary>
public class AccountStatementRequest
{
}
