/*
 * Carries a consumption variance report as plain mutable data: a header with the period, value
 * totals and counts of items above and below theoretical, followed by one line per product variant
 * and warehouse. Nothing here computes anything, and the header totals are set independently of
 * Items, so the type itself never ties them together.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class ConsumptionVarianceReportDto
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal TotalTheoreticalValue { get; set; }
        public decimal TotalWasteValue { get; set; }
        public decimal TotalCountVarianceValue { get; set; }
        public decimal TotalActualValue { get; set; }
        public decimal TotalVarianceValue { get; set; }
        public decimal TotalVariancePercent { get; set; }
        public int ItemsOverTheoretical { get; set; }
        public int ItemsUnderTheoretical { get; set; }
        /// <summary>
        /// Reads the UTC clock when the object is constructed, so a deserialised report keeps the
        /// sender's time only if the payload includes this property.
        /// </summary>
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Starts as an empty list, so readers can enumerate it without a null check unless a
        /// caller assigns null.
        /// </summary>
        public List<ConsumptionVarianceItemDto> Items { get; set; } = new();
    }

    public class ConsumptionVarianceItemDto
    {
        public Guid ProductVariantId { get; set; }
        public string ProductCode { get; set; } = string.Empty;
        public string ProductName { get; set; } = string.Empty;
        public string? VariantName { get; set; }
        public string? CategoryName { get; set; }
        public string WarehouseName { get; set; } = string.Empty;
        public string UnitOfMeasure { get; set; } = string.Empty;

        public decimal TheoreticalQuantity { get; set; } // Sales × Recipe Qty
        public decimal WasteQuantity { get; set; } // Waste Registers
        public decimal CountVarianceQuantity { get; set; } // Count Postings
        public decimal ActualQuantity { get; set; } // Expected on Hand
        public decimal VarianceQuantity { get; set; } // Actual - Theoretical
        /// <summary>
        /// Stored as supplied; the type fixes no scale for the percentage and does not derive it
        /// from the quantities above.
        /// </summary>
        public decimal VariancePercent { get; set; }

        /// <summary>
        /// Unit cost and the three values are independent settable fields; nothing here multiplies
        /// a quantity by UnitCost.
        /// </summary>
        public decimal UnitCost { get; set; }
        public decimal TheoreticalValue { get; set; }
        public decimal ActualValue { get; set; }
        public decimal VarianceValue { get; set; }
    }
}
