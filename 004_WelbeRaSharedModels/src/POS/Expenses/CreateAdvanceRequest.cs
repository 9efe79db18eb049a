namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// Petty cash handed from a drawer to an employee, to be settled later.
/// </summary>
public class CreateAdvanceRequest
{
    public Guid CashDrawerId { get; set; }
    public Guid GivenToEmployeeId { get; set; }
    public string? GivenToEmployeeName { get; set; }
    public decimal AmountGiven { get; set; }
    public string Purpose { get; set; } = string.Empty;
    public string? Notes { get; set; }
}
