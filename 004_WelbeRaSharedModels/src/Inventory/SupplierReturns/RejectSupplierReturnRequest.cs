/*
 * Rejects the supplier return with this Id and records a reason.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class RejectSupplierReturnRequest
{
    public Guid Id { get; set; }
    public string Reason { get; set; } = null!;
}
