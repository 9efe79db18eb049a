/*
 * Marks a return shipped, with an optional tracking number and carrier.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class ShipSupplierReturnRequest
{
    public Guid Id { get; set; }
    public string? TrackingNumber { get; set; }
    public string? CarrierName { get; set; }
}
