/*
 * Models a stock adjustment register for a date window: a record count, increase and decrease
 * quantities and values, a net value, a per-movement-type summary and the item rows.
 */
using System;
using System.Collections.Generic;


namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class StockAdjustmentRegisterReportDto
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The increase and decrease figures are stored separately and NetValue is set on its own;
        /// nothing here computes NetValue from them.
        /// </summary>
        public int TotalRecords { get; set; }
        public decimal IncreaseQuantity { get; set; }
        public decimal IncreaseValue { get; set; }
        public decimal DecreaseQuantity { get; set; }
        public decimal DecreaseValue { get; set; }
        public decimal NetValue { get; set; }

        public List<StockAdjustmentTypeSummaryDto> ByType { get; set; } = new();
        public List<StockAdjustmentItemDto> Items { get; set; } = new();
    }

    /// <summary>
    /// MovementType defaults to an empty string rather than null, so grouping keys are never null
    /// unless a caller assigns null.
    /// </summary>
    public class StockAdjustmentTypeSummaryDto
    {
        public string MovementType { get; set; } = string.Empty;
        public int Count { get; set; }
        public decimal IncreaseValue { get; set; }
        public decimal DecreaseValue { get; set; }
        public decimal NetValue { get; set; }
    }
}
