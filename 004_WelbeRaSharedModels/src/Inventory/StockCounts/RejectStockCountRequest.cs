using System.ComponentModel.DataAnnotations;
namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    /// <summary>
    /// Length 10 to 1000. MinLength counts characters, so ten spaces pass.
    /// </summary>
    public class RejectStockCountRequest
    {
        /// <summary>
        /// Why this count is being rejected.
        /// Required to inform the counter what needs to be fixed.
        /// </summary>
        [Required(ErrorMessage = "Rejection reason is required")]
        [MinLength(10, ErrorMessage = "Rejection reason must be at least 10 characters")]
        [MaxLength(1000)]
        public string Reason { get; set; } = null!;
    }
}
