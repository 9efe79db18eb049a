/*
 * Request shapes for adding one line to an order, with optional nested modifiers. Quantity and
 * CourseNumber both default to 1, so an omitted value still yields a single first-course line, and
 * a modifier's Quantity defaults to 1 as well.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Orders;

public class AddOrderItemRequest
{
    public Guid MenuItemId { get; set; }
    public decimal Quantity { get; set; } = 1m;
    public string? Notes { get; set; }
    public decimal? CustomUnitPrice { get; set; }
    public int CourseNumber { get; set; } = 1;
    public List<AddOrderItemModifierDto>? Modifiers { get; set; }
    public string? TenantId { get; set; }
}

public class AddOrderItemModifierDto
{
    public Guid ModifierId { get; set; }
    public decimal Quantity { get; set; } = 1m;
    public bool IsFree { get; set; }
    public string? FreeReason { get; set; }
    public string? Notes { get; set; }
}
