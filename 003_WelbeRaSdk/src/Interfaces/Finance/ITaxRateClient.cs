using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.TaxRates;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for tax rate management operations.
/// </summary>
public interface ITaxRateClient : IEntityClient<TaxRateDto, CreateTaxRateRequest, UpdateTaxRateRequest>
{
    /// <summary>
    /// Gets paginated tax rates with optional filtering.
    /// </summary>
    Task<Result<PaginatedList<TaxRateDto>>> GetAllAsync(
        TaxRateFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets active tax rates for dropdown lists.
    /// </summary>
    Task<Result<List<TaxRateSummaryDto>>> GetActiveAsync(
        CancellationToken cancellationToken = default);
}
