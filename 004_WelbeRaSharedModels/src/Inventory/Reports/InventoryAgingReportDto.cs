/*
 * Wraps an aging report: construction time, a fixed default title, a fresh ReportParametersDto
 * holding the filters, item and bucket lists that start empty, and a grand total value.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class InventoryAgingReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Inventory Aging Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<InventoryAgingItemDto> Items { get; set; } = new();
        public List<AgingBucketDto> AgingBuckets { get; set; } = new();
        public decimal TotalValue { get; set; }
    }
}
