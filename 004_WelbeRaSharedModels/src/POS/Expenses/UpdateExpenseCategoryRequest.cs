namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// Changes an expense category.
/// </summary>
public class UpdateExpenseCategoryRequest
{
}
