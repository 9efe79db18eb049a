using System;
using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// Data model for printing an order receipt.
    /// </summary>
    public class ReceiptData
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
        /// Gets or sets the header text line 3.
        /// </summary>
        public string? HeaderLine3 { get; set; }

        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        public string OrderNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the order type (Dine In, Take Away, Delivery).
        /// </summary>
        public string OrderType { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string? TableName { get; set; }

        /// <summary>
        /// Gets or sets the order date.
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the cashier name.
        /// </summary>
        public string? CashierName { get; set; }

        /// <summary>
        /// Gets or sets the customer name.
        /// </summary>
        public string? CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the order items.
        /// </summary>
        public List<ReceiptItem> Items { get; set; } = new();

        /// <summary>
        /// Gets or sets the subtotal.
        /// </summary>
        public decimal Subtotal { get; set; }

        /// <summary>
        /// Gets or sets the tax amount.
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// Gets or sets the discount amount (a positive figure).
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the tip amount.
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Gets or sets the delivery charge.
        /// </summary>
        public decimal DeliveryCharge { get; set; }

        /// <summary>
        /// Gets or sets the order total.
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Gets or sets the payment method name.
        /// </summary>
        public string? PaymentMethod { get; set; }

        /// <summary>
        /// Gets or sets the amount paid.
        /// </summary>
        public decimal AmountPaid { get; set; }

        /// <summary>
        /// Gets or sets the change given.
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// Gets or sets the card authorization code.
        /// </summary>
        public string? AuthorizationCode { get; set; }

        /// <summary>
        /// Gets or sets whether the order is paid.
        /// </summary>
        public bool IsPaid { get; set; }

        /// <summary>
        /// Gets or sets footer text line 1.
        /// </summary>
        public string? FooterLine1 { get; set; }

        /// <summary>
        /// Gets or sets footer text line 2.
        /// </summary>
        public string? FooterLine2 { get; set; }

        /// <summary>
        /// Gets or sets footer text line 3.
        /// </summary>
        public string? FooterLine3 { get; set; }

        /// <summary>
        /// Gets or sets whether the order type is printed.
        /// </summary>
        public bool ShowOrderType { get; set; }

        /// <summary>
        /// Gets or sets whether the table name is printed.
        /// </summary>
        public bool ShowTableName { get; set; }

        /// <summary>
        /// Gets or sets whether the cashier name is printed.
        /// </summary>
        public bool ShowCashierName { get; set; }

        /// <summary>
        /// Gets or sets whether item modifiers are printed.
        /// </summary>
        public bool ShowItemModifiers { get; set; }

        /// <summary>
        /// Gets or sets whether special instructions are printed.
        /// </summary>
        public bool ShowSpecialInstructions { get; set; }

        /// <summary>
        /// Gets or sets whether the tax line is printed.
        /// </summary>
        public bool ShowTaxBreakdown { get; set; }

        /// <summary>
        /// Gets or sets whether the order number is printed.
        /// </summary>
        public bool ShowOrderNumber { get; set; }

        /// <summary>
        /// Gets or sets whether the date and time are printed.
        /// </summary>
        public bool ShowDateTime { get; set; }

        /// <summary>
        /// Gets or sets whether the customer name is printed.
        /// </summary>
        public bool ShowCustomerName { get; set; }

        /// <summary>
        /// Gets or sets whether the payment details are printed.
        /// </summary>
        public bool ShowPaymentDetails { get; set; }

        /// <summary>
        /// Gets or sets the number of feed lines before cut.
        /// </summary>
        public int FeedLinesBeforeCut { get; set; } = 3;
    }
}
