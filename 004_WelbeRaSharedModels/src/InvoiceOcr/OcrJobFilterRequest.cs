namespace WelbeRa.Shared.Models.InvoiceOcr;

/// <summary>
/// Paging and filter options for listing OCR job records.
/// </summary>
public class OcrJobFilterRequest
{
}
