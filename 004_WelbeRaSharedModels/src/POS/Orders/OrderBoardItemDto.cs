/*
 * Slim order summary for a board or list view, holding a subset of the order fields. It carries
 * status, hold and kitchen timestamps and money totals, but no items or payments, so showing line
 * detail needs the full order.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using System;

namespace WelbeRa.Shared.Models.POS.Orders;

public class OrderBoardItemDto
{
    public Guid Id { get; set; }
    public string OrderNumber { get; set; }
    public OrderType Type { get; set; }
    public OrderSource Source { get; set; }
    public OrderStatus Status { get; set; }
    public Guid? TableId { get; set; }
    public string? TableName { get; set; }
    public string? CustomerName { get; set; }
    public string? AssignedEmployeeId { get; set; }
    public int GuestCount { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal BalanceDue { get; set; }
    public bool IsPaid { get; set; }
    public bool IsOnHold { get; set; }
    public DateTime? HeldAt { get; set; }
    public DateTime? SentToKitchenAt { get; set; }
    public TimeSpan? EstimatedPreparationTime { get; set; }
    /// <summary>
    /// A Guid, while AssignedEmployeeId is a string, so the two identifiers are not directly
    /// comparable.
    /// </summary>
    public Guid CreatedBy { get; set; }
    public DateTime CreatedOn { get; set; }
}
