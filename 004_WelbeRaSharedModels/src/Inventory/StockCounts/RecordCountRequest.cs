/*
 * Request bodies for entering physical counts: one quantity with notes, or a non-empty batch of
 * entries, each keyed by a stock count item's ItemId.
 */
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;

    public class RecordCountRequest
    {
        [Required(ErrorMessage = "Counted quantity is required")]
        [Range(0, double.MaxValue, ErrorMessage = "Counted quantity cannot be negative")]
        public decimal CountedQuantity { get; set; }

        [MaxLength(500)]
        public string? Notes { get; set; }
    }

    public class RecordCountsRequest
    {
        [Required]
        [MinLength(1)]
        public List<RecordCountEntryRequest> Items { get; set; } = new();
    }

    public class RecordCountEntryRequest
    {
        [Required]
        public Guid ItemId { get; set; }

        /// <summary>
        /// Zero is allowed and records that nothing was found; only negative values fail this range
        /// check.
        /// </summary>
        [Range(0, double.MaxValue)]
        public decimal CountedQuantity { get; set; }

        [StringLength(500)]
        public string? Notes { get; set; }
    }
}
