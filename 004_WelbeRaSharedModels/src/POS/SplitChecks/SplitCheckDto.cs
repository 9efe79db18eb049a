/*
 * Split-check shapes for dividing one order's bill. A split check holds its assigned items and its
 * payments. The requests cover creating a split, assigning or moving items, paying a split,
 * splitting equally or by seat, and merging splits. Amounts such as Subtotal, TotalAmount,
 * PaidAmount and BalanceDue, and the IsPaid flag, are stored values rather than computed ones, so
 * the code that fills them must keep them consistent. The three record types derive from
 * AuditableDto.
 */
using System;
using System.Collections.Generic;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.SplitChecks;

public class SplitCheckDto : AuditableDto
{
    public string SplitNumber { get; set; }
    public Guid OrderId { get; set; }
    public SplitType SplitType { get; set; }
    public SplitCheckStatus Status { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Nullable, so only some splits are tied to a seat.
    /// </summary>
    public int? SeatNumber { get; set; }
    public decimal Subtotal { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal TipAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal PaidAmount { get; set; }
    public decimal BalanceDue { get; set; }
    /// <summary>
    /// Stored beside BalanceDue; the type does not derive one from the other.
    /// </summary>
    public bool IsPaid { get; set; }
    public string Notes { get; set; }
    public string OrderNumber { get; set; }
    public List<SplitCheckItemDto> Items { get; set; } = new();
    public List<SplitCheckPaymentDto> Payments { get; set; } = new();
}

public class SplitCheckItemDto : AuditableDto
{
    public Guid SplitCheckId { get; set; }
    public Guid OrderItemId { get; set; }
    /// <summary>
    /// Decimal, so fractional quantities such as 0.5 can be represented, letting part of one order
    /// item sit on a check.
    /// </summary>
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal Subtotal { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal Total { get; set; }
    public string ItemName { get; set; }
    public bool IsVoided { get; set; }
}

public class SplitCheckPaymentDto : AuditableDto
{
    public Guid SplitCheckId { get; set; }
    public Guid PaymentMethodId { get; set; }
    public string PaymentMethodName { get; set; }
    public string ReferenceNumber { get; set; }
    public decimal Amount { get; set; }
    public PaymentStatus Status { get; set; }
    public string Notes { get; set; }
    public DateTime PaymentDate { get; set; }
    /// <summary>
    /// Separate from Status, so a payment's void flag and its status are two independent values.
    /// </summary>
    public bool IsVoided { get; set; }
}

public class CreateSplitCheckRequest
{
    public Guid OrderId { get; set; }
    public SplitType SplitType { get; set; }
    public string Name { get; set; }
    public int? SeatNumber { get; set; }
}

public class AssignItemToSplitRequest
{
    public Guid SplitCheckId { get; set; }
    public Guid OrderItemId { get; set; }
    /// <summary>
    /// The amount of the order item to assign; as a decimal it can be less than one whole unit.
    /// </summary>
    public decimal Quantity { get; set; }
}

public class MoveItemBetweenSplitsRequest
{
    public Guid FromSplitCheckId { get; set; }
    public Guid ToSplitCheckId { get; set; }
    /// <summary>
    /// Names a split-check line by its own id, not by the order item id, and has no quantity field.
    /// </summary>
    public Guid SplitCheckItemId { get; set; }
}

public class ProcessSplitPaymentRequest
{
    public Guid SplitCheckId { get; set; }
    public Guid PaymentMethodId { get; set; }
    public decimal Amount { get; set; }
    public string ReferenceNumber { get; set; }
    public string Notes { get; set; }
}

public class SplitEquallyRequest
{
    public Guid OrderId { get; set; }
    /// <summary>
    /// A plain int with no range check here; zero or negative values reach the handler unchanged.
    /// </summary>
    public int NumberOfSplits { get; set; }
}

public class SplitBySeatRequest
{
    public Guid OrderId { get; set; }
}

public class MergeSplitChecksRequest
{
    /// <summary>
    /// Starts empty; the type does not require at least two ids or reject duplicates.
    /// </summary>
    public List<Guid> SplitCheckIds { get; set; } = new();
}
