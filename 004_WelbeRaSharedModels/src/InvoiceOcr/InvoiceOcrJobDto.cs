/*
 * Describes one invoice OCR job end to end: the uploaded file, processing status and timing, where
 * results should go, any vendor bill or goods received note created from it, and the extracted
 * data. The Can* properties derive from Status alone and gate the next step. Confirming is allowed
 * after Completed or PendingReview, creating entries only once Confirmed, and retrying only after
 * Error.
 */
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class InvoiceOcrJobDto : AuditableDto
{
    #region File Info

    public string? OriginalFileName { get; set; }
    public string? StoredFileUrl { get; set; }
    public string? ContentType { get; set; }
    public long FileSizeBytes { get; set; }

    #endregion File Info

    #region Processing

    public OcrJobStatus Status { get; set; }
    public string StatusDisplay => Status.ToString();
    public DateTime? ProcessingStartedAt { get; set; }
    public DateTime? ProcessingCompletedAt { get; set; }
    public string? ErrorMessage { get; set; }
    public decimal OverallConfidence { get; set; }
    /// <summary>
    /// Strict comparison: 0.7 is not low confidence, 0.69 is.
    /// </summary>
    public bool IsLowConfidence => OverallConfidence < 0.7m;

    #endregion Processing

    #region Target Config

    public InvoiceOcrTargetType TargetType { get; set; }
    public string TargetTypeDisplay => TargetType.ToString();
    public Guid? TargetWarehouseId { get; set; }
    public string? TargetWarehouseName { get; set; }

    #endregion Target Config

    #region Created Entries

    public Guid? CreatedVendorBillId { get; set; }
    public string? CreatedVendorBillNumber { get; set; }
    public Guid? CreatedGoodsReceivedNoteId { get; set; }
    public string? CreatedGoodsReceivedNoteNumber { get; set; }

    #endregion Created Entries

    #region Extracted Data

    public InvoiceOcrExtractedDataDto? ExtractedData { get; set; }

    #endregion Extracted Data

    #region Computed

    /// <summary>
    /// True if either created document id is set; the document numbers are not checked.
    /// </summary>
    public bool HasEntries => CreatedVendorBillId.HasValue || CreatedGoodsReceivedNoteId.HasValue;
    public bool CanConfirm => Status is OcrJobStatus.Completed or OcrJobStatus.PendingReview;
    public bool CanCreateEntries => Status == OcrJobStatus.Confirmed;
    public bool CanRetry => Status == OcrJobStatus.Error;

    #endregion Computed
}
