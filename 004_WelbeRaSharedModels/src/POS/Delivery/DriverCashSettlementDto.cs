/*
 * Records one cash hand-in from a driver on a settlement date, with the amount, an optional
 * reference and notes, and who collected it when known.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class DriverCashSettlementDto
{
    public Guid Id { get; set; }
    public Guid DriverId { get; set; }
    public string? DriverName { get; set; }
    public DateTime SettlementDate { get; set; }
    public decimal AmountCollected { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public Guid? CollectedBy { get; set; }
    public string? CollectedByName { get; set; }
    public DateTime CreatedOn { get; set; }
}
