/*
 * Declares management of customer segment rules: a filtered, paged listing, lookup, create,
 * update, an active toggle and delete, each wrapped in Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Segmentation;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface ISegmentRuleClient
{
    /// <summary>
    /// The filter is optional, and omitting it passes null.
    /// </summary>
    Task<Result<PaginatedList<CustomerSegmentRuleDto>>> GetAllAsync(SegmentRuleFilterRequest? filter = null, CancellationToken cancellationToken = default);
    Task<Result<CustomerSegmentRuleDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<CustomerSegmentRuleDto>> CreateAsync(CreateSegmentRuleRequest request, CancellationToken cancellationToken = default);
    Task<Result<CustomerSegmentRuleDto>> UpdateAsync(Guid id, UpdateSegmentRuleRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes only the id, with no target state, and reports the outcome as a bool result.
    /// </summary>
    Task<Result<bool>> ToggleActiveAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
