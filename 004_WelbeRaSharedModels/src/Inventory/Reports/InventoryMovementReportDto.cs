/*
 * Models a movement report as a header with totals over Items. Each item is a product line with
 * opening, in, out and closing balances and its own list of dated transactions. Parameters starts
 * as a fresh ReportParametersDto, so its default date window is the month before construction.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class InventoryMovementReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Inventory Movement Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<InventoryMovementItemDto> Items { get; set; } = new();
        public decimal TotalInQuantity { get; set; }
        public decimal TotalOutQuantity { get; set; }
        public decimal NetChange { get; set; }
    }

    public class InventoryMovementItemDto
    {
        public Guid ProductId { get; set; }
        public string? ProductCode { get; set; }
        public string? ProductName { get; set; }
        public string? CategoryName { get; set; }
        public string? WarehouseName { get; set; }
        /// <summary>
        /// The balances are stored separately; this type does not derive ClosingBalance or
        /// NetChange from OpeningBalance, InQuantity and OutQuantity.
        /// </summary>
        public decimal OpeningBalance { get; set; }
        public decimal InQuantity { get; set; }
        public decimal OutQuantity { get; set; }
        public decimal ClosingBalance { get; set; }
        public decimal NetChange { get; set; }
        public string? UnitOfMeasure { get; set; }
        public List<MovementDetailDto> Details { get; set; } = new();
    }


    /// <summary>
    /// One transaction row; its type and direction are free-form strings, not enums.
    /// </summary>
    public class MovementDetailDto
    {
        public DateTime TransactionDate { get; set; }
        public string? ReferenceNumber { get; set; }
        public string? MovementType { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Quantity has no sign rule here, so the direction of a movement is carried only by this
        /// string.
        /// </summary>
        public string? Direction { get; set; } // "In" or "Out"
        public string? SourceDocument { get; set; }
        public string? Notes { get; set; }
    }
}
