namespace WelbeRa.Shared.Models.Finance.RecurringBills;

/// <summary>
/// A recurring bill as the API returns it.
/// </summary>
public class RecurringBillDto
{
}
