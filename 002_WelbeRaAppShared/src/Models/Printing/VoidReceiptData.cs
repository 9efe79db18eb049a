using System;
using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// Data model for printing a void receipt.
    /// </summary>
    public class VoidReceiptData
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
        /// Gets or sets the table name.
        /// </summary>
        public string? TableName { get; set; }

        /// <summary>
        /// Gets or sets the order date.
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the void date.
        /// </summary>
        public DateTime VoidDate { get; set; }

        /// <summary>
        /// Gets or sets the void reason.
        /// </summary>
        public string VoidReason { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets who voided the order.
        /// </summary>
        public string? VoidedBy { get; set; }

        /// <summary>
        /// Gets or sets who approved the void.
        /// </summary>
        public string? ApprovedBy { get; set; }

        /// <summary>
        /// Gets or sets the items that were voided.
        /// </summary>
        public List<ReceiptItem> Items { get; set; } = new();

        /// <summary>
        /// Gets or sets the original order total.
        /// </summary>
        public decimal OriginalTotal { get; set; }

        /// <summary>
        /// Gets or sets the number of feed lines before cut.
        /// </summary>
        public int FeedLinesBeforeCut { get; set; } = 3;
    }
}
