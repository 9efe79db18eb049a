/*
 * Editable drawer fields: the name, plus an optional register id and description.
 */
namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class UpdateCashDrawerRequest
{
    public string Name { get; set; } = default!;
    public string? RegisterId { get; set; }
    public string? Description { get; set; }
}
