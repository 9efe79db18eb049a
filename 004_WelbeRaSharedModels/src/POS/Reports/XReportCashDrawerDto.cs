namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// The drawer used in a shift and the cash it should now hold.
/// </summary>
public class XReportCashDrawerDto
{
    public int DrawerNumber { get; set; }
    public decimal OpeningAmount { get; set; }
    public decimal CashSales { get; set; }
    public decimal CashRefunds { get; set; }
    public decimal PaidIn { get; set; }
    public decimal PaidOut { get; set; }
    public decimal CurrentExpectedAmount { get; set; }
}
