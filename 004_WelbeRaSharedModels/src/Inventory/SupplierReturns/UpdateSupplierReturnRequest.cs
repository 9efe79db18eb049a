/*
 * Changes only the return date and notes of the return with this Id.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class UpdateSupplierReturnRequest
{
    public Guid Id { get; set; }
    public DateTime ReturnDate { get; set; }
    public string? Notes { get; set; }
}
