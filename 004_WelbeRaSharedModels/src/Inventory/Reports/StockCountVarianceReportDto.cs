/*
 * Shapes a stock count variance report: the window and generation time, count and line totals,
 * accuracy, shrinkage and surplus values, then lists of count summaries and variance lines.
 */
using System;
using System.Collections.Generic;


namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class StockCountVarianceReportDto
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;

        public int TotalCounts { get; set; }
        public int TotalLines { get; set; }
        public int LinesWithVariance { get; set; }
        /// <summary>
        /// Stored, not computed here from TotalLines and LinesWithVariance.
        /// </summary>
        public decimal AccuracyPercent { get; set; }
        public decimal ShrinkageValue { get; set; }
        public decimal SurplusValue { get; set; }
        public decimal NetVarianceValue { get; set; }

        public List<StockCountSummaryDto> Counts { get; set; } = new();
        public List<StockCountVarianceItemDto> Items { get; set; } = new();
    }
}
