namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One void reason's line in a void and discount report.
/// </summary>
public class VoidReasonDto
{
}
