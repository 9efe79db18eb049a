/*
 * Wraps a stock level report with the shared filters, item rows and totals for on-hand, available,
 * reserved and value. The totals are set alongside the rows, not summed from them.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class StockLevelReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Stock Level Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<StockLevelItemDto> Items { get; set; } = new();
        public decimal TotalQuantityOnHand { get; set; }
        public decimal TotalQuantityAvailable { get; set; }
        public decimal TotalQuantityReserved { get; set; }
        public decimal TotalValue { get; set; }
    }
}
