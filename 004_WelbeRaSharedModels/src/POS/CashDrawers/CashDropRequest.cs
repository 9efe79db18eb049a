/*
 * Two request bodies with identical shapes: an amount, an optional reference and notes, and an
 * optional manager id and PIN.
 */
namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class CashDropRequest
{
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public Guid? ManagerUserId { get; set; }
    public string? ManagerPin { get; set; }
}

public class CashPickupRequest
{
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public Guid? ManagerUserId { get; set; }
    public string? ManagerPin { get; set; }
}
