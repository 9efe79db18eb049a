namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// A category an expense is booked under.
/// </summary>
public class ExpenseCategoryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
