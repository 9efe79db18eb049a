namespace WelbeRa.Shared.Models.InvoiceOcr;

/// <summary>
/// One candidate product for a line of a scanned invoice.
/// </summary>
public class ProductMatchSuggestion
{
}
