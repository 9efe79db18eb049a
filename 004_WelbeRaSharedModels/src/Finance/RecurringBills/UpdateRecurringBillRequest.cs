namespace WelbeRa.Shared.Models.Finance.RecurringBills;

/// <summary>
/// Changes to an existing recurring bill.
/// </summary>
public class UpdateRecurringBillRequest
{
}
