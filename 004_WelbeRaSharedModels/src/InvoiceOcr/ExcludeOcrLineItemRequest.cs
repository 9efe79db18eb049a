/*
 * Carries an optional reason for leaving an OCR line out.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class ExcludeOcrLineItemRequest
{
    public string? Reason { get; set; }
}
