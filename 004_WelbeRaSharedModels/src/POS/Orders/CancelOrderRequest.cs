/*
 * Request body to cancel an order, with optional reason and tenant.
 */
namespace WelbeRa.Shared.Models.POS.Orders;

public class CancelOrderRequest
{
    public string? Reason { get; set; }
    public string? TenantId { get; set; }
}
