/*
 * Adds the target Id to every field of the warehouse create request.
 */
namespace WelbeRa.Shared.Models.Inventory.Warehouses;

public class UpdateWarehouseRequest : CreateWarehouseRequest
{
    public Guid Id { get; set; }
}
