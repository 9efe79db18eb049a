namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// An account statement as the API returns it.
/// </summary>
public class AccountStatementDto
{
}
