using System;
using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// Data model for printing a refund receipt.
    /// </summary>
    public class RefundReceiptData
    {
        /// <summary>
        /// Gets or sets the header text line 1.
        /// </summary>
        public string? HeaderLine1 { get; set; }

        /// <summary>
        /// Gets or sets the header text line 2.
        /// </summary>
        public string? HeaderLine2 { get; set; }

        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        public string OrderNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the refund number.
        /// </summary>
        public string RefundNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string? TableName { get; set; }

        /// <summary>
        /// Gets or sets the order date.
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the refund date.
        /// </summary>
        public DateTime RefundDate { get; set; }

        /// <summary>
        /// Gets or sets the refund type (Full, Partial).
        /// </summary>
        public string RefundType { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the refund method (Cash, Card, etc.).
        /// </summary>
        public string RefundMethod { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the refund reason.
        /// </summary>
        public string RefundReason { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets who processed the refund.
        /// </summary>
        public string? ProcessedBy { get; set; }

        /// <summary>
        /// Gets or sets who approved the refund.
        /// </summary>
        public string? ApprovedBy { get; set; }

        /// <summary>
        /// Gets or sets the refunded items.
        /// </summary>
        public List<ReceiptItem> Items { get; set; } = new();

        /// <summary>
        /// Gets or sets the original order total.
        /// </summary>
        public decimal OriginalTotal { get; set; }

        /// <summary>
        /// Gets or sets the refund amount.
        /// </summary>
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// Gets or sets footer text line 1.
        /// </summary>
        public string? FooterLine1 { get; set; }

        /// <summary>
        /// Gets or sets the number of feed lines before cut.
        /// </summary>
        public int FeedLinesBeforeCut { get; set; } = 3;
    }
}
