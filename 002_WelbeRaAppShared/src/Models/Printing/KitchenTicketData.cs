using System;
using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// Data model for printing a kitchen ticket.
    /// </summary>
    public class KitchenTicketData
    {
        /// <summary>
        /// Gets or sets the table name or number.
        /// </summary>
        public string? TableName { get; set; }

        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        public string OrderNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the order type (Dine In, Take Away, Delivery).
        /// </summary>
        public string OrderType { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the time the order was placed.
        /// </summary>
        public DateTime OrderTime { get; set; }

        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        public string? ServerName { get; set; }

        /// <summary>
        /// Gets or sets the customer name (for counter orders).
        /// </summary>
        public string? CustomerName { get; set; }

        /// <summary>
        /// Gets or sets customer notes.
        /// </summary>
        public string? CustomerNotes { get; set; }

        /// <summary>
        /// Gets or sets the list of items to prepare.
        /// </summary>
        public List<KitchenTicketItem> Items { get; set; } = new();

        /// <summary>
        /// Gets or sets the ticket number for sequential counter numbering.
        /// </summary>
        public int TicketNumber { get; set; }

        /// <summary>
        /// Gets or sets whether this is a reprint.
        /// </summary>
        public bool IsReprint { get; set; }

        /// <summary>
        /// Gets or sets the station name (if printing to specific station).
        /// </summary>
        public string? StationName { get; set; }

        /// <summary>
        /// Gets or sets the printer name.
        /// </summary>
        public string? PrinterName { get; set; }
    }
}
