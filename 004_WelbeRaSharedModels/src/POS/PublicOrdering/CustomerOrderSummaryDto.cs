using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

/// <summary>
/// Slim order projection returned to the authenticated customer's order-history view.
/// Avoids exposing kitchen-side fields (Priority, EstimatedPrepMinutes) and POS-only
/// concepts (table, server, cashier, refund, soft-delete) that have no meaning to the
/// customer. Mirrors the data the <c>CustomerOrder</c> ordering-web page needs to render
/// a row + status pill + "Reorder" affordance.
/// </summary>
public sealed class CustomerOrderSummaryDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// null! only silences the compiler. At runtime the value stays null until a mapper assigns it.
    /// </summary>
    public string OrderNumber { get; set; } = null!;
    public OrderStatus Status { get; set; }
    public OrderType Type { get; set; }
    public decimal TotalAmount { get; set; }
    public int ItemCount { get; set; }
    public DateTime CreatedOn { get; set; }
}
