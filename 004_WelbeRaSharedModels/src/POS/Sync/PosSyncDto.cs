using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Sync;

// --- Request ---

public class PosSyncBatchRequest
{
    /// <summary>This device's registered identity, sent separately from the enrolment token.</summary>
    public Guid DeviceKey { get; set; }

    /// <summary>The rows this batch replays. Order is the local assignment order.</summary>
    public List<PosSyncEntry> Entries { get; set; } = [];

    /// <summary>Local clock, kept for the audit trail only — never trusted for anything.</summary>
    public DateTime SentAt { get; set; }
}

/// <summary>
/// One queued action. Carries the local id up front so a crash mid-send can be retried
/// without the server applying the same action twice.
/// </summary>
public class PosSyncEntry
{
    /// <summary>The local <c>BaseEntity.Id</c>. The server stores it as the order's remote id.</summary>
    public Guid EntryId { get; set; }

    /// <summary>When it happened on the device, not when this batch arrived.</summary>
    public DateTime OccurredAt { get; set; }

    /// <summary>
    /// Decides which one of the payload properties below is read; the others are expected to be
    /// null.
    /// </summary>
    public PosSyncEntryKind Kind { get; set; }

    /// <summary>
    /// The server id of the order, once the server knows it.
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>Who did it. Set on every kind so the audit trail survives the move.</summary>
    public Guid PerformedByUserId { get; set; }

    public PosSyncCreateOrder? CreateOrder { get; set; }
    public PosSyncAddItems? AddItems { get; set; }
    public PosSyncUpdateItemQuantity? UpdateItemQuantity { get; set; }
    public PosSyncVoidItem? VoidItem { get; set; }
    public PosSyncAddPayment? AddPayment { get; set; }
    public PosSyncCancelOrder? CancelOrder { get; set; }
}

/// <summary>
/// A whole order. The server does not renumber it: the number was taken with the
/// device's reserved block and is final.
/// </summary>
public class PosSyncCreateOrder
{
    /// <summary>
    /// Taken from the device's reserved block; a clash with a server number is not resolved by
    /// renumbering.
    /// </summary>
    public string OrderNumber { get; set; } = string.Empty;

    /// <summary>
    /// The device's sequence from its reserved block, echoed back in the response so the
    /// order can be found again, and so a draft that vanished off the server can be
    /// detected rather than mistaken for one that never existed.
    /// </summary>
    public int Sequence { get; set; }

    public Guid BranchId { get; set; }
    public Guid BusinessDayId { get; set; }
    /// <summary>
    /// The rest of this payload is the same order data a live till sends, replayed as it was taken
    /// offline.
    /// </summary>
    public OrderType Type { get; set; }
    public Guid? SalesChannelId { get; set; }
    public Guid? CustomerId { get; set; }
    public Guid? TableId { get; set; }
    public Guid? DeliveryAddressId { get; set; }
    public Guid? DeliveryZoneId { get; set; }
    public decimal DeliveryCharge { get; set; }
    /// <summary>
    /// Defaults to one guest, so an order that never set a count still has a sensible divisor.
    /// </summary>
    public int GuestCount { get; set; } = 1;
    public string? Notes { get; set; }
    public string? CustomerNotes { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPercentage { get; set; }
    public string? GuestName { get; set; }
    public string? GuestPhone { get; set; }

    /// <summary>So a kitchen ticket already printed on the device is not printed again.</summary>
    public bool KitchenTicketPrinted { get; set; }

    public List<PosSyncOrderLine> Items { get; set; } = [];
}

public class PosSyncOrderLine
{
    /// <summary>Local id, repeated so a retried batch re-creates the same line.</summary>
    public Guid Id { get; set; }

    public Guid MenuItemId { get; set; }
    public int CourseNumber { get; set; } = 1;
    /// <summary>
    /// A decimal so items sold by weight or fraction replay exactly.
    /// </summary>
    public decimal Quantity { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// Sent even though the server knows the price. Carrying it lets the line be put
    /// back exactly as it was sold, and carries a manager's discount or promotion
    /// price that would otherwise be recomputed down to the item's listed price.
    /// </summary>
    public decimal UnitPrice { get; set; }
    public decimal TaxRate { get; set; }
    /// <summary>
    /// Listed price before any override, kept beside UnitPrice so the difference is visible on
    /// replay.
    /// </summary>
    public decimal? OriginalUnitPrice { get; set; }

    public List<PosSyncOrderLineModifier> Modifiers { get; set; } = [];
}

public class PosSyncOrderLineModifier
{
    public Guid ModifierId { get; set; }
    /// <summary>
    /// Defaults to one so a modifier sent without a quantity still counts once.
    /// </summary>
    public decimal Quantity { get; set; } = 1;
    public decimal UnitPrice { get; set; }
    public bool IsFree { get; set; }
    public string? FreeReason { get; set; }
    public string? Notes { get; set; }
}

public class PosSyncAddItems
{
    public List<PosSyncOrderLine> Items { get; set; } = [];
    /// <summary>
    /// Applies to the added items only, so a retry does not print them again in the kitchen.
    /// </summary>
    public bool KitchenTicketPrinted { get; set; }
}

public class PosSyncUpdateItemQuantity
{
    /// <summary>
    /// The local line id from PosSyncOrderLine.Id, which the server holds from the line's creation.
    /// </summary>
    public Guid OrderItemId { get; set; }
    /// <summary>
    /// The new quantity, not a change, so replaying the entry twice gives the same result.
    /// </summary>
    public decimal Quantity { get; set; }
}

public class PosSyncVoidItem
{
    public Guid OrderItemId { get; set; }
}

public class PosSyncAddPayment
{
    /// <summary>Local id, for the same retry reason as on a line.</summary>
    public Guid PaymentId { get; set; }

    public Guid PaymentMethodId { get; set; }
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// The business day and drawer the payment was taken against. Sent rather than
    /// taken from the order's own day: a payment can land after the day has rolled.
    /// </summary>
    public Guid BusinessDayId { get; set; }
    /// <summary>
    /// Null for payments not taken in cash.
    /// </summary>
    public Guid? CashDrawerId { get; set; }
}

public class PosSyncCancelOrder
{
    /// <summary>
    /// Empty by default; the server decides whether a reason is needed.
    /// </summary>
    public string Reason { get; set; } = string.Empty;
}

// --- Result ---

/// <summary>
/// One answer per row in the request, in the same order — except that a <c>Failed</c>
/// answer stops the batch, so a single batch may hold more entries than answers.
/// The device treats that as "resend the rest once the problem is understood", which is
/// the whole point of reporting the failure instead of skipping it.
/// </summary>
public class PosSyncBatchResult
{
    /// <summary>
    /// One result per processed entry, in request order; count them to find where the device should
    /// resume.
    /// </summary>
    public List<PosSyncEntryResult> Entries { get; set; } = [];

    /// <summary>Highest order number the server holds, so the device can keep its block above it.</summary>
    public int LastOrderNumber { get; set; }

    /// <summary>
    /// Server clock, given because SentAt from the device is never trusted.
    /// </summary>
    public DateTime ServerTime { get; set; }
}
