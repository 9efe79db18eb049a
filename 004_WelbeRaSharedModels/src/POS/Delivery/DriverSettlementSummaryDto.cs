/*
 * Summarizes a driver's cash-order totals against the amount already collected.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class DriverSettlementSummaryDto
{
    public Guid DriverId { get; set; }
    public string DriverName { get; set; } = "";
    public string PhoneNumber { get; set; } = "";
    public string DriverStatus { get; set; } = "";

    // Delivery counts
    public int TotalDeliveries { get; set; }
    public int CashOrdersCount { get; set; }

    // Cash amounts
    public decimal TotalCashAmount { get; set; }
    public decimal CollectedAmount { get; set; }

    // Computed properties
    public decimal PendingAmount => TotalCashAmount - CollectedAmount;
    /// <summary>
    /// Requires a positive total: 150 owed with 150 collected is true, 0 owed is false; collecting
    /// more than owed also counts, leaving PendingAmount negative.
    /// </summary>
    public bool IsFullyCollected => CollectedAmount >= TotalCashAmount && TotalCashAmount > 0;
}
