using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Same visibility rule as CreateStockCountRequest. Every field is sent whole, so an omitted
    /// optional field binds as null.
    /// </summary>
    public class UpdateStockCountRequest
    {
        /// <summary>
        /// Visibility mode controlling what counters see:
        /// 1 = Blind (quantities hidden completely)
        /// 2 = Guided (quantities visible with warnings)
        /// 3 = Configurable (uses per-warehouse settings)
        /// Required.
        /// </summary>
        [Required(ErrorMessage = "Visibility mode is required")]
        [Range(1, 3, ErrorMessage = "Visibility mode must be Blind (1), Guided (2), or Configurable (3)")]
        public int VisibilityMode { get; set; }

        /// <summary>
        /// Optional: Change the scheduled date.
        /// </summary>
        public DateTime? ScheduledDate { get; set; }

        /// <summary>
        /// Optional: Change the category filter (partial counts only).
        /// </summary>
        public Guid? CategoryId { get; set; }

        /// <summary>
        /// Optional: Change the bin location filter (partial counts only).
        /// </summary>
        public Guid? BinId { get; set; }

        /// <summary>
        /// Optional: Update the count description.
        /// </summary>
        [MaxLength(500)]
        public string? Description { get; set; }

        /// <summary>
        /// Optional: Update the count notes.
        /// </summary>
        [MaxLength(2000)]
        public string? Notes { get; set; }
    }
}
