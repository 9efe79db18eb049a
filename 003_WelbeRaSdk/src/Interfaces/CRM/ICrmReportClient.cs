using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Reports;

namespace WelbeRa.Sdk.Interfaces.CRM;

/// <summary>
/// Client interface for CRM report operations.
/// </summary>
public interface ICrmReportClient
{
    /// <summary>
    /// Gets customer acquisition report.
    /// </summary>
    Task<Result<CustomerAcquisitionReportDto>> GetAcquisitionReportAsync(
        DateTime startDate,
        DateTime endDate,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets customer retention report.
    /// </summary>
    Task<Result<CustomerRetentionReportDto>> GetRetentionReportAsync(
        DateTime startDate,
        DateTime endDate,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets customer lifetime value report.
    /// </summary>
    Task<Result<CustomerLifetimeValueReportDto>> GetLifetimeValueReportAsync(
        int? topCustomersCount = 20,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets customer segmentation report.
    /// </summary>
    Task<Result<CustomerSegmentationReportDto>> GetSegmentationReportAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets loyalty program report.
    /// </summary>
    Task<Result<LoyaltyProgramReportDto>> GetLoyaltyProgramReportAsync(
        DateTime startDate,
        DateTime endDate,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets feedback analysis report.
    /// </summary>
    Task<Result<FeedbackAnalysisReportDto>> GetFeedbackAnalysisReportAsync(
        DateTime startDate,
        DateTime endDate,
        CancellationToken cancellationToken = default);
}
