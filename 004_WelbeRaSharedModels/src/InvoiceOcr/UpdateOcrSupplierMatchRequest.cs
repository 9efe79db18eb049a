/*
 * Carries only the id of the supplier being set as the match.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class UpdateOcrSupplierMatchRequest
{
    public Guid SupplierId { get; set; }
}
