namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>The processing state of an invoice OCR job.</summary>
public enum OcrJobStatus
{
    Completed,
    PendingReview,
    Confirmed,
    Error
}
