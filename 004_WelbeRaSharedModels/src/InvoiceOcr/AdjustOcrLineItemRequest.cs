/*
 * Corrected quantity and unit price for an OCR line. Each is nullable, so either one can be sent
 * alone.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class AdjustOcrLineItemRequest
{
    public decimal? Quantity { get; set; }
    public decimal? UnitPrice { get; set; }
}
