using WelbeRa.Shared.Contracts.Enums.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Campaigns;

namespace WelbeRa.Sdk.Interfaces.CRM;

/// <summary>
/// Client interface for campaign management operations.
/// </summary>
public interface ICampaignClient
{
    /// <summary>
    /// Gets campaign details by ID.
    /// </summary>
    Task<Result<CampaignDetailDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all campaigns with pagination and filters.
    /// </summary>
    Task<Result<PaginatedList<CampaignDto>>> GetAllAsync(
        int page = 1,
        int pageSize = 20,
        CampaignStatus? status = null,
        CampaignType? type = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets active campaigns.
    /// </summary>
    Task<Result<IEnumerable<CampaignDto>>> GetActiveCampaignsAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets draft campaigns.
    /// </summary>
    Task<Result<IEnumerable<CampaignDto>>> GetDraftCampaignsAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new campaign.
    /// </summary>
    Task<Result<CampaignDto>> CreateAsync(CreateCampaignRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an existing campaign.
    /// </summary>
    Task<Result<CampaignDto>> UpdateAsync(Guid id, UpdateCampaignRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Schedules a campaign.
    /// </summary>
    Task<Result<bool>> ScheduleAsync(Guid id, DateTime scheduledAt, CancellationToken cancellationToken = default);

    /// <summary>
    /// Activates a campaign.
    /// </summary>
    Task<Result<bool>> ActivateAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Pauses a campaign.
    /// </summary>
    Task<Result<bool>> PauseAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Resumes a paused campaign.
    /// </summary>
    Task<Result<bool>> ResumeAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a campaign.
    /// </summary>
    Task<Result<bool>> CancelAsync(Guid id, CancellationToken cancellationToken = default);
}
