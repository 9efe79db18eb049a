namespace WelbeRa.Shared.Models.InvoiceOcr;

/// <summary>
/// Input for creating a quick supplier from OCR.
/// </summary>
public class CreateQuickSupplierFromOcrRequest
{
}
