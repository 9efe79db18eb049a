namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// Voids, comps, refunds and manager overrides over one business day.
/// </summary>
public class ZReportAdjustmentsDto
{
    public int TotalVoidCount { get; set; }
    public decimal TotalVoidAmount { get; set; }
    public int TotalCompCount { get; set; }
    public decimal TotalCompAmount { get; set; }
    public int TotalRefundCount { get; set; }
    public decimal TotalRefundAmount { get; set; }
    public int TotalManagerOverrides { get; set; }
}
