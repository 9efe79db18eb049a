/*
 * Batches several line requests, and Items starts as an empty list.
 */
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Orders;


public class AddOrderItemsRequest
{
    public string? TenantId { get; set; }
    public List<AddOrderItemRequest> Items { get; set; } = new();
}
