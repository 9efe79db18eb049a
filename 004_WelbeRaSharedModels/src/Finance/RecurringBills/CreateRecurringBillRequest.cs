namespace WelbeRa.Shared.Models.Finance.RecurringBills;

/// <summary>
/// Input for creating a recurring bill.
/// </summary>
public class CreateRecurringBillRequest
{
}
