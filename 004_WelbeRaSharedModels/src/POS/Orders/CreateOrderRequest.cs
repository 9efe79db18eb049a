using WelbeRa.Shared.Contracts.Enums.POS;
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Orders;


/// <summary>
/// Only BranchId, Type and Source have no usable default; the rest are optional or default to zero,
/// one or false.
/// </summary>
public class CreateOrderRequest
{
    /// <summary>
    /// Tenant slug (e.g. "demo"). Optional; kept for older clients.
    /// </summary>
    public string? TenantId { get; set; }

    public Guid BranchId { get; set; }
    public OrderType Type { get; set; }
    public OrderSource Source { get; set; }
    /// <summary>
    /// GuestCount defaults to 1, not 0.
    /// </summary>
    public int GuestCount { get; set; } = 1;
    public Guid? CustomerId { get; set; }
    public Guid? TableId { get; set; }
    public Guid? DeliveryAddressId { get; set; }
    public Guid? DeliveryZoneId { get; set; }
    public string? AssignedEmployeeId { get; set; }
    public Guid? ReferredByUserId { get; set; }
    public DateTime? RequestedFulfillmentDate { get; set; }
    public string? Notes { get; set; }
    public string? CustomerNotes { get; set; }
    /// <summary>
    /// Discount fields default to zero, meaning no discount; this contract says nothing of what
    /// happens when both are set.
    /// </summary>
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPercentage { get; set; }

    /// <summary>
    /// For orders without a registered customer.
    /// </summary>
    public string? GuestName { get; set; }
    /// <summary>
    /// GuestPhone and GuestDeliveryAddress go with GuestName for an order without CustomerId.
    /// </summary>
    public string? GuestPhone { get; set; }
    public string? GuestDeliveryAddress { get; set; }
    public string? PromoCode { get; set; }

    public Guid? SalesChannelId { get; set; }

    /// <summary>
    /// When true, the order is to be sent to the kitchen at creation time.
    /// </summary>
    public bool SendToKitchen { get; set; } = false;
    /// <summary>
    /// Items may be empty, letting an order be opened first and filled later.
    /// </summary>
    public List<AddOrderItemRequest> Items { get; set; } = new();
}
