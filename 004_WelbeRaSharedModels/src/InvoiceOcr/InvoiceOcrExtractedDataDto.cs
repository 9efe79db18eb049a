/*
 * Carries the fields read from one invoice by OCR for a job (OcrJobId). It also holds the supplier
 * the system matched, any supplier the user picked instead, and the invoice's line items. Settable
 * properties hold stored values, while expression-bodied properties recompute from them on every
 * read. As a result, counts and the subtotal follow any change to LineItems or to a line's
 * adjustments without extra bookkeeping. Review flags use a fixed 0.7 confidence threshold.
 */
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class InvoiceOcrExtractedDataDto : AuditableDto
{
    public Guid OcrJobId { get; set; }

    #region Vendor Info

    public string? VendorName { get; set; }
    public string? VendorAddress { get; set; }
    public string? VendorTaxNumber { get; set; }
    public string? VendorPhone { get; set; }
    public string? VendorEmail { get; set; }
    public decimal VendorNameConfidence { get; set; }

    #endregion Vendor Info

    #region Invoice Header

    public string? InvoiceNumber { get; set; }
    public DateTime? InvoiceDate { get; set; }
    public DateTime? DueDate { get; set; }
    public string? PurchaseOrderNumber { get; set; }
    public decimal InvoiceNumberConfidence { get; set; }
    public decimal InvoiceDateConfidence { get; set; }

    #endregion Invoice Header

    #region Totals

    public decimal? SubtotalAmount { get; set; }
    public decimal? TaxAmount { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal? TotalAmount { get; set; }
    public string? CurrencyCode { get; set; }
    public decimal TotalsConfidence { get; set; }

    #endregion Totals

    #region Supplier Match

    public Guid? MatchedSupplierId { get; set; }
    public string? MatchedSupplierName { get; set; }
    public string? MatchedSupplierCode { get; set; }
    public SupplierMatchType SupplierMatchType { get; set; }
    public string SupplierMatchTypeDisplay => SupplierMatchType.ToString();
    public decimal SupplierMatchConfidence { get; set; }
    public string? SupplierMatchedValue { get; set; }

    #endregion Supplier Match

    #region User Correction

    public Guid? UserSelectedSupplierId { get; set; }
    public string? UserSelectedSupplierName { get; set; }
    public string? UserSelectedSupplierCode { get; set; }
    public bool IsSupplierCorrected { get; set; }

    #endregion User Correction

    #region Computed Properties

    /// <summary>
    /// The user's choice wins whenever UserSelectedSupplierId has a value, otherwise the system
    /// match is used; the result is null when neither exists.
    /// </summary>
    public Guid? EffectiveSupplierId => UserSelectedSupplierId ?? MatchedSupplierId;
    public string? EffectiveSupplierName => IsSupplierCorrected ? UserSelectedSupplierName : MatchedSupplierName;
    public bool HasSupplierMatch => MatchedSupplierId.HasValue || UserSelectedSupplierId.HasValue;
    /// <summary>
    /// True when there is no match at all, or when SupplierMatchConfidence is below 0.7: 0.69 needs
    /// review, 0.70 does not.
    /// </summary>
    public bool NeedsSupplierReview => !HasSupplierMatch || SupplierMatchConfidence < 0.7m;

    #endregion Computed Properties

    #region Line Items

    public List<InvoiceOcrLineItemDto> LineItems { get; set; } = [];

    #endregion Line Items

    #region Computed Statistics

    public int TotalLineItems => LineItems.Count;
    public int MatchedLineItems => LineItems.Count(l => l.HasProductMatch && !l.IsExcluded);
    public int UnmatchedLineItems => LineItems.Count(l => !l.HasProductMatch && !l.IsExcluded);
    public int ExcludedLineItems => LineItems.Count(l => l.IsExcluded);
    /// <summary>
    /// Excluded lines are not counted as unmatched, so an empty list, or a list where every
    /// unmatched line is excluded, gives true.
    /// </summary>
    public bool AllLineItemsMatched => UnmatchedLineItems == 0;

    /// <summary>
    /// Sums quantity times unit price over non-excluded lines, not the OCR LineTotal; lines of 2 ×
    /// 5.00 and 3 × 1.50 give 14.50.
    /// </summary>
    public decimal CalculatedSubtotal => LineItems.Where(l => !l.IsExcluded).Sum(l => l.EffectiveLineTotal);

    #endregion Computed Statistics
}
