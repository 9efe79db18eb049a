namespace WelbeRa.Shared.Models.Books.Expenses;

/// <summary>
/// Paging and filter options for listing expense entry records.
/// </summary>
public class ExpenseEntryFilterRequest
{
}
