namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// Creates an expense category.
/// </summary>
public class CreateExpenseCategoryRequest
{
}
