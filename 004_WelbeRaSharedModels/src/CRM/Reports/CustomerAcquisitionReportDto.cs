/*
 * Shapes a customer acquisition report for a date range. It holds top-level counts, averages and
 * rates, plus one breakdown per time period and one per acquisition source. Nothing is computed
 * here; the classes only hold values.
 */
namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Customer acquisition report (new customers over time)
/// </summary>
public class CustomerAcquisitionReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public int TotalNewCustomers { get; set; }
    public decimal AverageNewCustomersPerDay { get; set; }
    public decimal GrowthRatePercentage { get; set; }
    public int CustomersWithMarketingConsent { get; set; }
    public decimal MarketingConsentPercentage { get; set; }
    public decimal AverageFirstOrderValue { get; set; }
    public int CustomersWithOrders { get; set; }
    public decimal ConversionRate { get; set; }
    /// <summary>
    /// Both breakdown lists start empty on construction, so a report with no periods or sources
    /// holds empty lists rather than null unless a caller assigns null.
    /// </summary>
    public List<AcquisitionPeriodDto> PeriodBreakdown { get; set; } = new();
    public List<AcquisitionSourceDto> SourceBreakdown { get; set; } = new();
}

/// <summary>
/// Time period acquisition data
/// </summary>
public class AcquisitionPeriodDto
{
    public DateTime Date { get; set; }
    public string PeriodLabel { get; set; } = string.Empty; // "2024-01", "2024-Q1", "2024"
    public int NewCustomers { get; set; }
    public int CustomersWithOrders { get; set; }
    public decimal TotalFirstOrderValue { get; set; }
}

/// <summary>
/// Acquisition source breakdown
/// </summary>
public class AcquisitionSourceDto
{
    public string Source { get; set; } = string.Empty;
    public int CustomerCount { get; set; }
    public decimal Percentage { get; set; }
}
