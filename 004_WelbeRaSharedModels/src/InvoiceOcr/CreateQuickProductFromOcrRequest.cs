namespace WelbeRa.Shared.Models.InvoiceOcr;

public class CreateQuickProductFromOcrRequest
{
    /// <summary>
    /// The OCR line item that will be linked to the newly created product/variant.
    /// </summary>
    public Guid LineItemId { get; set; }

    /// <summary>
    /// Set to null! so the compiler accepts a non-nullable string that model binding fills in
    /// later.
    /// </summary>
    public string ProductName { get; set; } = null!;
    public string? ProductCode { get; set; }
    public Guid? CategoryId { get; set; }

    /// <summary>
    /// Override purchase price if the OCR-derived unit price should not be used.
    /// </summary>
    public decimal? PurchasePrice { get; set; }

    /// <summary>
    /// When true, also persists a supplier product code record keyed on the
    /// line item's supplier code and description.
    /// </summary>
    public bool SaveSupplierProductCode { get; set; } = true;
}
