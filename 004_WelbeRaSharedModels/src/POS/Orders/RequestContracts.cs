/*
 * Small request bodies for single-field order edits (quantity, notes, discount, tip, delivery
 * charge, assignee, table, customer), for adding payments and modifiers, plus a view of an order
 * payment. None of the request types carries an order or item id, so the target must be supplied
 * outside the body.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Orders;

public class UpdateOrderItemQuantityRequest
{
    public decimal Quantity { get; set; }
}

public class UpdateOrderItemNotesRequest
{
    public string? Notes { get; set; }
}

public class UpdateOrderDiscountRequest
{
    /// <summary>
    /// A fixed amount only, with no percentage field as there is on the order itself.
    /// </summary>
    public decimal DiscountAmount { get; set; }
    public string? DiscountReason { get; set; }
    
    /// <summary>
    /// Reference to a Discount entity.
    /// </summary>
    public Guid? DiscountId { get; set; }
}

public class UpdateOrderTipRequest
{
    public decimal TipAmount { get; set; }
}

public class UpdateOrderDeliveryChargeRequest
{
    public decimal DeliveryCharge { get; set; }
}

public class AssignOrderToEmployeeRequest
{
    public string? AssignedEmployeeId { get; set; }
}

public class UpdateOrderTableRequest
{
    /// <summary>
    /// Nullable, so a body can carry no table at all.
    /// </summary>
    public Guid? TableId { get; set; }
}

public class UpdateOrderCustomerRequest
{
    public Guid? CustomerId { get; set; }
}

public class UpdateOrderNotesRequest
{
    public string? Notes { get; set; }
    public string? CustomerNotes { get; set; }
}

public class AddOrderPaymentRequest
{
    public Guid PaymentMethodId { get; set; }
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
}

public class AddOrderItemModifierRequest
{
    public Guid ModifierId { get; set; }
    public string? Name { get; set; }
    public decimal Price { get; set; }
}

public class OrderPaymentDto
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public Guid PaymentMethodId { get; set; }
    public string? PaymentMethodName { get; set; }
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public DateTime PaymentDate { get; set; }
    /// <summary>
    /// Free text here, whereas the main payment object uses PaymentStatusDto.
    /// </summary>
    public string? Status { get; set; }
    public string? ProcessedBy { get; set; }
}
