/*
 * Describes a purchase order status report: a header with the total order count and value and
 * counts per status, over a list of per-order rows with dates, amounts and receipt progress.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class PurchaseOrderStatusReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Purchase Order Status Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<PurchaseOrderStatusItemDto> Items { get; set; } = new();
        /// <summary>
        /// The status counters are independent integers; nothing here makes them sum to TotalOrders
        /// or matches them to the Status strings in Items.
        /// </summary>
        public int TotalOrders { get; set; }
        public decimal TotalOrderValue { get; set; }
        public int PendingOrders { get; set; }
        public int PartiallyReceivedOrders { get; set; }
        public int CompletedOrders { get; set; }
        public int CancelledOrders { get; set; }
    }


    public class PurchaseOrderStatusItemDto
    {
        public Guid PurchaseOrderId { get; set; }
        public string? PurchaseOrderNumber { get; set; }
        public DateTime OrderDate { get; set; }
        public string? Status { get; set; }
        /// <summary>
        /// VendorId is a nullable string, while PurchaseOrderId is a Guid.
        /// </summary>
        public string? VendorId { get; set; }
        public string? VendorName { get; set; }
        public decimal TotalAmount { get; set; }
        public DateTime? ExpectedDeliveryDate { get; set; }
        public DateTime? ActualDeliveryDate { get; set; }
        /// <summary>
        /// A signed int with no range check in this type.
        /// </summary>
        public int DaysOutstanding { get; set; }
        public int TotalItems { get; set; }
        public int ItemsReceived { get; set; }
        /// <summary>
        /// Stored as given; the type does not derive it from ItemsReceived and TotalItems.
        /// </summary>
        public decimal PercentageReceived { get; set; }
        public string? ApprovedBy { get; set; }
        public string? Notes { get; set; }
    }
}
