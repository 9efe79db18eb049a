/*
 * Creation input for a branch drawer; only Name is non-nullable.
 */
namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class CreateCashDrawerRequest
{
    public Guid BranchId { get; set; }
    public string Name { get; set; } = default!;
    public string? RegisterId { get; set; }
    public string? Description { get; set; }
}
