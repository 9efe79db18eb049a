/*
 * Request body to set an order's status, with an optional tenant slug.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Orders;

public class UpdateOrderStatusRequest
{
    public OrderStatus Status { get; set; }
    public string? TenantId { get; set; }
}
