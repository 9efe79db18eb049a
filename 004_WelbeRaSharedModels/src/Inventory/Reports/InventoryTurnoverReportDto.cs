/*
 * Defines the turnover report header, which holds overall rate and days figures, and the
 * per-product rows beneath it, with shared filters and a construction-time UTC stamp.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Inventory Turnover Report DTO
    /// </summary>
    public class InventoryTurnoverReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Inventory Turnover Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<InventoryTurnoverItemDto> Items { get; set; } = new();
        public decimal OverallTurnoverRate { get; set; }
        public decimal OverallDaysInInventory { get; set; }
    }


    public class InventoryTurnoverItemDto
    {
        /// <summary>
        /// A nullable string, unlike the Guid ProductId in the movement and low stock items, so
        /// code that maps between these reports has to convert it.
        /// </summary>
        public string? ProductId { get; set; }
        public string? ProductCode { get; set; }
        public string? ProductName { get; set; }
        public string? CategoryName { get; set; }
        public string? WarehouseName { get; set; }
        /// <summary>
        /// The inventory, cost, rate, days and velocity fields are all independent settable
        /// decimals; no formula links them inside this type.
        /// </summary>
        public decimal BeginningInventory { get; set; }
        public decimal EndingInventory { get; set; }
        public decimal AverageInventory { get; set; }
        public decimal CostOfGoodsSold { get; set; }
        public decimal TurnoverRate { get; set; }
        public decimal DaysInInventory { get; set; }
        public decimal SalesVelocity { get; set; }
        public string? UnitOfMeasure { get; set; }
        /// <summary>
        /// A free-form label; this type defines no allowed values.
        /// </summary>
        public string? PerformanceCategory { get; set; }
    }
}
