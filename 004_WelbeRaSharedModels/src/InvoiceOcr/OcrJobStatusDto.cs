/*
 * Minimal progress snapshot of an OCR job, for checking status without loading file info or
 * extracted data; StatusDisplay is the enum name.
 */
using WelbeRa.Shared.Contracts.Enums.Common;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class OcrJobStatusDto
{
    public Guid Id { get; set; }
    public OcrJobStatus Status { get; set; }
    public string StatusDisplay => Status.ToString();
    public decimal OverallConfidence { get; set; }
    public string? ErrorMessage { get; set; }
    public DateTime? ProcessingStartedAt { get; set; }
    public DateTime? ProcessingCompletedAt { get; set; }
}
