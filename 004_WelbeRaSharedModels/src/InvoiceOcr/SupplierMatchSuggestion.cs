/*
 * One candidate supplier proposed for an OCR invoice, with name, code and tax number shown
 * alongside its score.
 */
namespace WelbeRa.Shared.Models.InvoiceOcr;

public class SupplierMatchSuggestion
{
    public Guid SupplierId { get; set; }
    public string SupplierName { get; set; } = null!;
    public string? SupplierCode { get; set; }
    public string? TaxNumber { get; set; }
    /// <summary>Fuzzy score between 0 and 1 (1 = exact match).</summary>
    public decimal MatchScore { get; set; }
}
