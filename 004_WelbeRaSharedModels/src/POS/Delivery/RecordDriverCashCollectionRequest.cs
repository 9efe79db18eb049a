/*
 * Carries one driver's cash amount handed in for a settlement date, with optional notes.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class RecordDriverCashCollectionRequest
{
    public Guid DriverId { get; set; }
    public DateTime SettlementDate { get; set; }
    public decimal Amount { get; set; }
    public string? Notes { get; set; }
}
