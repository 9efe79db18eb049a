using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// One line on a printed receipt.
    /// </summary>
    public class ReceiptItem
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
        /// Gets or sets the unit price.
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Gets or sets the line total.
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Gets or sets the special instructions.
        /// </summary>
        public string? SpecialInstructions { get; set; }

        /// <summary>
        /// Gets or sets the modifier names.
        /// </summary>
        public List<string> Modifiers { get; set; } = new();
    }
}
