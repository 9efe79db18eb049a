/*
 * Adds optional alert criteria to the paging fields inherited from PaginationRequest; a null
 * property means no value was given for that criterion.
 */
using System;
using WelbeRa.Shared.Models.Common;
namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class StockAlertFilterRequest : PaginationRequest
    {
        public int? AlertType { get; set; }
        public int? AlertLevel { get; set; }
        public Guid? WarehouseId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductVariantId { get; set; }
        public bool? IsResolved { get; set; }
        public bool? WasEmailSent { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
