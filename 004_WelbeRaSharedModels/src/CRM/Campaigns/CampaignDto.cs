/*
 * Data shapes for marketing campaigns: a read model with its delivery and conversion metrics, a
 * detail subclass that adds recipient rows, create and update payloads, a schedule payload and a
 * paged filter. None of the types compute anything, so every count, rate and timestamp is exactly
 * what the filling code put in.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Campaigns;

public class CampaignDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Declared non-nullable but starts as null, so whoever builds or deserializes the object must
    /// set it.
    /// </summary>
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public CampaignType CampaignType { get; set; }
    public CampaignStatus Status { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    /// <summary>
    /// The list starts empty rather than null, so readers can iterate it even when no segments were
    /// set.
    /// </summary>
    public List<CustomerSegment> TargetSegments { get; set; } = [];
    public string? MessageTemplate { get; set; }
    public string? SubjectTemplate { get; set; }
    public Guid? OfferId { get; set; }
    public string? OfferName { get; set; }
    public decimal? BudgetAmount { get; set; }

    // Metrics
    public int TotalSent { get; set; }
    public int TotalDelivered { get; set; }
    public int TotalOpened { get; set; }
    public int TotalClicked { get; set; }
    public int TotalConverted { get; set; }
    public decimal ConversionValue { get; set; }
    /// <summary>
    /// The rates are stored values, not derived from the totals above, so the code that fills this
    /// object must keep the two consistent.
    /// </summary>
    public decimal DeliveryRate { get; set; }
    public decimal OpenRate { get; set; }
    public decimal ClickRate { get; set; }
    public decimal ConversionRate { get; set; }

    // Channels
    public List<CommunicationChannel> Channels { get; set; } = [];

    public DateTime? ScheduledAt { get; set; }
    public DateTime? SentAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class CampaignDetailDto : CampaignDto
{
    /// <summary>
    /// This count is its own value, not the Count of RecentRecipients, so the two can differ.
    /// </summary>
    public int TotalRecipients { get; set; }
    public List<CampaignRecipientDto> RecentRecipients { get; set; } = [];
}

public class CampaignRecipientDto
{
    public Guid Id { get; set; }
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = null!;
    public CommunicationChannel Channel { get; set; }
    public RecipientStatus Status { get; set; }
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public DateTime? SentAt { get; set; }
    public DateTime? DeliveredAt { get; set; }
    public DateTime? OpenedAt { get; set; }
    public DateTime? ClickedAt { get; set; }
    public DateTime? ConvertedAt { get; set; }
    public decimal? ConversionValue { get; set; }
    public string? FailureReason { get; set; }
}

public class CreateCampaignRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public CampaignType CampaignType { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public List<CustomerSegment> TargetSegments { get; set; } = [];
    /// <summary>
    /// Nullable, unlike TargetSegments, so "not supplied" (null) can be told apart from an empty
    /// list.
    /// </summary>
    public List<Guid>? TargetCustomerIds { get; set; }
    public string? MessageTemplate { get; set; }
    public string? SubjectTemplate { get; set; }
    public Guid? OfferId { get; set; }
    public decimal? BudgetAmount { get; set; }
    public List<CommunicationChannel> Channels { get; set; } = [];
}

public class UpdateCampaignRequest
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// CampaignType and StartDate are not nullable, so an update payload that omits them carries
    /// the type's default value, not "leave unchanged".
    /// </summary>
    public CampaignType CampaignType { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public List<CustomerSegment> TargetSegments { get; set; } = [];
    public List<Guid>? TargetCustomerIds { get; set; }
    public string? MessageTemplate { get; set; }
    public string? SubjectTemplate { get; set; }
    public Guid? OfferId { get; set; }
    public decimal? BudgetAmount { get; set; }
    public List<CommunicationChannel> Channels { get; set; } = [];
}

public class ScheduleCampaignRequest
{
    public Guid CampaignId { get; set; }
    public DateTime ScheduledAt { get; set; }
}

public class CampaignFilterRequest
{
    public CampaignType? CampaignType { get; set; }
    public CampaignStatus? Status { get; set; }
    public DateTime? StartDateFrom { get; set; }
    public DateTime? StartDateTo { get; set; }
    public string? SearchTerm { get; set; }
    /// <summary>
    /// Paging defaults to page 1 with 20 items, and nothing here checks that either value is
    /// positive.
    /// </summary>
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}
