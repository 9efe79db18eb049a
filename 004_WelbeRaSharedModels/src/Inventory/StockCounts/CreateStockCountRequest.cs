using System.ComponentModel.DataAnnotations;
using System.IO.Pipelines;

namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    /// <summary>
    /// Required on a non-nullable Guid or int never fails, because a missing value binds as the
    /// default. An empty WarehouseId passes, while a missing CountType or VisibilityMode fails only
    /// through Range, since 0 is outside it.
    /// </summary>
    public class CreateStockCountRequest
    {
        /// <summary>
        /// Warehouse to count. Required.
        /// </summary>
        [Required(ErrorMessage = "Warehouse is required")]
        public Guid WarehouseId { get; set; }

        /// <summary>
        /// Type of count: Partial (1) or Full (2).
        /// Required.
        /// </summary>
        [Required(ErrorMessage = "Count type is required")]
        [Range(1, 2, ErrorMessage = "Count type must be Partial (1) or Full (2)")]
        public int CountType { get; set; }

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
        /// Optional: Schedule this count for a future date.
        /// </summary>
        public DateTime? ScheduledDate { get; set; }

        /// <summary>
        /// Optional: Filter count to specific category (partial counts only)
        /// </summary>
        public Guid? CategoryId { get; set; }

        /// <summary>
        /// Optional: Filter count to specific bin location (partial counts only)
        /// </summary>
        public Guid? BinId { get; set; }

        /// <summary>
        /// Optional description of the count's purpose.
        /// </summary>
        [MaxLength(500)]
        public string? Description { get; set; }

        /// <summary>
        /// Optional count notes.
        /// </summary>
        [MaxLength(2000)]
        public string? Notes { get; set; }
    }
}
