using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.FiscalYears;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for fiscal year management operations.
/// </summary>
public interface IFiscalYearClient : IEntityClient<FiscalYearDto, CreateFiscalYearRequest, UpdateFiscalYearRequest>
{
    /// <summary>
    /// Gets paginated fiscal years with optional filtering.
    /// </summary>
    Task<Result<PaginatedList<FiscalYearSummaryDto>>> GetAllAsync(
        FiscalYearFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the currently active fiscal year.
    /// </summary>
    Task<Result<FiscalYearDto>> GetCurrentAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all periods for a fiscal year.
    /// </summary>
    Task<Result<List<FiscalPeriodDto>>> GetPeriodsAsync(
        Guid fiscalYearId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the currently open fiscal period.
    /// </summary>
    Task<Result<FiscalPeriodDto>> GetCurrentPeriodAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Closes a fiscal period.
    /// </summary>
    Task<Result<FiscalPeriodDto>> ClosePeriodAsync(
        Guid periodId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Reopens a closed fiscal period.
    /// </summary>
    Task<Result<FiscalPeriodDto>> ReopenPeriodAsync(
        Guid periodId,
        CancellationToken cancellationToken = default);
}
