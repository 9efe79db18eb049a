/*
 * Selects which entries to build from an OCR job. Vendor bill and goods received note are both on
 * by default.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class CreateEntriesFromOcrRequest
{
    public bool CreateVendorBill { get; set; } = true;
    public bool CreateGoodsReceivedNote { get; set; } = true;
    public Guid? WarehouseId { get; set; }
    public DateTime? ReceivedDate { get; set; }
    public string? Notes { get; set; }
}
