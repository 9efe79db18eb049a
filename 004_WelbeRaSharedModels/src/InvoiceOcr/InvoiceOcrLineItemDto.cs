/*
 * Holds one OCR-read invoice line, the product the system matched to it, and the user's
 * corrections, exclusion and adjusted quantity or price. Computed properties layer these: adjusted
 * values override OCR values, and the user's product overrides the system match. The parent
 * extracted-data statistics read HasProductMatch, IsExcluded and EffectiveLineTotal from here.
 */
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class InvoiceOcrLineItemDto : AuditableDto
{
    public Guid ExtractedDataId { get; set; }

    #region OCR Extracted Raw Data

    public int LineNumber { get; set; }
    public string? Description { get; set; }
    public string? ProductCode { get; set; }
    public string? Barcode { get; set; }
    public decimal? Quantity { get; set; }
    public string? UnitOfMeasure { get; set; }
    public decimal? UnitPrice { get; set; }
    public decimal? LineTotal { get; set; }
    public decimal? TaxAmount { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal LineConfidence { get; set; }

    #endregion OCR Extracted Raw Data

    #region System Product Match

    public Guid? MatchedProductVariantId { get; set; }
    public string? MatchedProductName { get; set; }
    public string? MatchedProductSku { get; set; }
    public ProductMatchType MatchType { get; set; }
    public string MatchTypeDisplay => MatchType.ToString();
    public decimal MatchConfidence { get; set; }
    public string? MatchedValue { get; set; }

    #endregion System Product Match

    #region User Corrections & Exclusion

    public Guid? UserSelectedProductVariantId { get; set; }
    public string? UserSelectedProductName { get; set; }
    public string? UserSelectedProductSku { get; set; }
    public bool IsProductCorrected { get; set; }
    public bool IsExcluded { get; set; }
    public string? ExclusionReason { get; set; }
    public decimal? AdjustedQuantity { get; set; }
    public decimal? AdjustedUnitPrice { get; set; }

    #endregion User Corrections & Exclusion

    #region Computed Properties

    /// <summary>
    /// Falls back to the system match when no user selection is set.
    /// </summary>
    public Guid? EffectiveProductVariantId => UserSelectedProductVariantId ?? MatchedProductVariantId;
    public string? EffectiveProductName => IsProductCorrected ? UserSelectedProductName : MatchedProductName;
    public string? EffectiveProductSku => IsProductCorrected ? UserSelectedProductSku : MatchedProductSku;
    public bool HasProductMatch => MatchedProductVariantId.HasValue || UserSelectedProductVariantId.HasValue;
    /// <summary>
    /// Flags the line when it has no product at all or its match confidence is below 0.7.
    /// </summary>
    public bool NeedsProductReview => !HasProductMatch || MatchConfidence < 0.7m;
    /// <summary>
    /// Uses the adjusted value, else the OCR value, else 0; with Quantity 3 and no adjustment, the
    /// result is 3.
    /// </summary>
    public decimal EffectiveQuantity => AdjustedQuantity ?? Quantity ?? 0;
    public decimal EffectiveUnitPrice => AdjustedUnitPrice ?? UnitPrice ?? 0;
    /// <summary>
    /// Quantity 3 with UnitPrice 2.00 adjusted to 2.50 gives 7.50; a line with no quantity read and
    /// none adjusted totals 0.
    /// </summary>
    public decimal EffectiveLineTotal => EffectiveQuantity * EffectiveUnitPrice;
    public string ConfidenceLevel
    {
        get
        {
            // Bands on LineConfidence: 0.95 is High, 0.85 Medium, 0.69 Low.
            if (LineConfidence >= 0.9m) return "High";
            if (LineConfidence >= 0.7m) return "Medium";
            return "Low";
        }
    }

    #endregion Computed Properties
}
