using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// One item to prepare on a kitchen ticket.
    /// </summary>
    public class KitchenTicketItem
    {
        /// <summary>
        /// Gets or sets the item name.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the modifier names.
        /// </summary>
        public List<string> Modifiers { get; set; } = new();

        /// <summary>
        /// Gets or sets the special instructions.
        /// </summary>
        public string? SpecialInstructions { get; set; }

        /// <summary>
        /// Gets or sets whether the item was voided (printed with a VOID mark).
        /// </summary>
        public bool IsVoid { get; set; }

        /// <summary>
        /// Gets or sets whether the item is new on this ticket (printed with a "*" mark).
        /// </summary>
        public bool IsNew { get; set; }
    }
}
