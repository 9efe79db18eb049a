/*
 * Links an OCR line item to the chosen product variant.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class UpdateOcrLineItemMatchRequest
{
    public Guid ProductVariantId { get; set; }
}
