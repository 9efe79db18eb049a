/*
 * Extends the generic entity client for cost centers with a filtered, paged listing and a list of
 * active cost-center summaries.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.CostCenters;

namespace WelbeRa.Sdk.Interfaces.Finance;

public interface ICostCenterClient : IEntityClient<CostCenterDto, CreateCostCenterRequest, UpdateCostCenterRequest>
{
    new Task<Result<PaginatedList<CostCenterDto>>> GetAllAsync(CostCenterFilterRequest request, CancellationToken cancellationToken = default);
    Task<Result<List<CostCenterSummaryDto>>> GetActiveAsync(CancellationToken cancellationToken = default);
}
