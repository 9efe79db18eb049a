namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// A balance sheet as the API returns it.
/// </summary>
public class BalanceSheetDto
{
}
