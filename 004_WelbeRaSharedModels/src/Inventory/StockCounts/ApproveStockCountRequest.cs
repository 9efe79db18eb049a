using System.ComponentModel.DataAnnotations;
namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    /// <summary>
    /// Notes is the only field, so an empty body approves a count with no notes.
    /// </summary>
    public class ApproveStockCountRequest
    {
        /// <summary>
        /// Optional approval notes.
        /// Useful for documenting why this count is being accepted,
        /// particularly if there are concerning variances.
        /// </summary>
        [MaxLength(1000)]
        public string? Notes { get; set; }
    }
}
