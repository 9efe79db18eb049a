/*
 * Outcome of building entries from an OCR job: the Ids and numbers of any vendor bill or goods
 * received note, plus a success flag and an error message.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class CreateEntriesFromOcrResult
{
    public Guid OcrJobId { get; set; }

    public Guid? VendorBillId { get; set; }
    public string? VendorBillNumber { get; set; }

    public Guid? GoodsReceivedNoteId { get; set; }
    public string? GoodsReceivedNoteNumber { get; set; }

    public bool Success { get; set; }
    public string? ErrorMessage { get; set; }
}
