namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// Voids, comps and refunds within one shift.
/// </summary>
public class XReportAdjustmentsDto
{
    public int VoidCount { get; set; }
    public decimal VoidAmount { get; set; }
    public int CompCount { get; set; }
    public decimal CompAmount { get; set; }
    public int RefundCount { get; set; }
    public decimal RefundAmount { get; set; }
}
