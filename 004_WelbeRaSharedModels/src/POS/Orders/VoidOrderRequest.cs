/*
 * Request body to void an order, with an optional reason and tenant slug.
 */
namespace WelbeRa.Shared.Models.POS.Orders;


public class VoidOrderRequest
{
    public string? Reason { get; set; }
    public string? TenantId { get; set; }
}
