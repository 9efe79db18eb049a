/*
 * Full order transfer object holding header data, customer, table and referral links, money
 * totals, lifecycle and hold timestamps, and kitchen state, plus nested line items and payments.
 * Audit fields come from AuditableDto. Totals are stored values that are not computed here, so
 * Subtotal, TaxAmount, TotalAmount, PaidAmount and BalanceDue agree only as far as the producer
 * set them.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Models.POS.PriceLists;
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Orders;

public class OrderDto : AuditableDto
{
    public string OrderNumber { get; set; }
    public OrderType Type { get; set; }
    public OrderSource Source { get; set; }
    public OrderStatus Status { get; set; }
    public Guid BranchId { get; set; }
    public Guid? SalesChannelId { get; set; }
    public Guid? PriceListId { get; set; }
    public Guid? CustomerId { get; set; }
    public string CustomerName { get; set; }
    public Guid? TableId { get; set; }
    public string TableName { get; set; }
    public Guid? DeliveryAddressId { get; set; }
    public string AssignedEmployeeId { get; set; }
    public Guid? ReferredByUserId { get; set; }
    public string ReferredByName { get; set; }
    public decimal Subtotal { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal DiscountAmount { get; set; }
    /// <summary>
    /// Both a fixed amount and a percentage are carried, and the type does not say which one
    /// produced the totals.
    /// </summary>
    public decimal DiscountPercentage { get; set; }
    public decimal TipAmount { get; set; }
    public decimal DeliveryCharge { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal PaidAmount { get; set; }
    public decimal BalanceDue { get; set; }
    public bool IsPaid { get; set; }
    public DateTime? RequestedFulfillmentDate { get; set; }
    public TimeSpan? EstimatedPreparationTime { get; set; }
    public DateTime? CompletedAt { get; set; }
    public DateTime? CancelledAt { get; set; }
    public Guid? CancelledBy { get; set; }
    public string? CancellationReason { get; set; }
    public string Notes { get; set; }
    public string? CustomerNotes { get; set; }
    public int GuestCount { get; set; }
    public bool IsOnHold { get; set; }
    public string? HoldReason { get; set; }
    public DateTime? HeldAt { get; set; }
    public Guid? HeldBy { get; set; }
    public DateTime? SentToKitchenAt { get; set; }
    public bool IsSentToKitchen { get; set; }
    /// <summary>
    /// Nullable unlike IsSentToKitchen, so three states can be told apart: not reported (null),
    /// false and true.
    /// </summary>
    public bool? KitchenDispatched { get; set; }
    public List<OrderItemDto> Items { get; set; } = new();
    /// <summary>
    /// Named with its full namespace because the payments namespace is not imported at the top of
    /// the file.
    /// </summary>
    public List<WelbeRa.Shared.Models.POS.Payments.PaymentDto> Payments { get; set; } = new();
}
