/*
 * Lighter list-row form of an OCR job, with vendor, invoice and line counts flattened in as stored
 * values rather than computed from an extracted-data object.
 */
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class InvoiceOcrJobSummaryDto : AuditableDto
{
    public string? OriginalFileName { get; set; }
    public OcrJobStatus Status { get; set; }
    public string StatusDisplay => Status.ToString();
    public InvoiceOcrTargetType TargetType { get; set; }
    public decimal OverallConfidence { get; set; }
    /// <summary>
    /// Uses the same strict 0.7 threshold as InvoiceOcrJobDto, so exactly 0.7 is not low.
    /// </summary>
    public bool IsLowConfidence => OverallConfidence < 0.7m;
    public DateTime? ProcessingCompletedAt { get; set; }
    public string? ErrorMessage { get; set; }

    public string? VendorName { get; set; }
    public string? InvoiceNumber { get; set; }
    public decimal? TotalAmount { get; set; }
    public int LineItemCount { get; set; }
    public int MatchedLineItemCount { get; set; }

    public bool HasVendorBill { get; set; }
    public bool HasGoodsReceivedNote { get; set; }
}
