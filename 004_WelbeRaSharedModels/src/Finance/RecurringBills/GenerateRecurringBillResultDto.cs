namespace WelbeRa.Shared.Models.Finance.RecurringBills;

/// <summary>
/// Result of generating bills from a recurring bill.
/// </summary>
public class GenerateRecurringBillResultDto
{
}
