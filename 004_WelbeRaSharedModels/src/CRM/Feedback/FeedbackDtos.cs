/*
 * Data shapes for the customer feedback flow. A feedback request is issued with a unique code and
 * an expiry. A submission sends that code back with ratings and comments. Staff responses,
 * filtered queries and an aggregate summary use their own shapes. FeedbackRequestDto.FeedbackId
 * and FeedbackDto.FeedbackRequestId hold the links between a request and the feedback it produced.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Feedback;

public class FeedbackDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Nullable, so a feedback record can exist without a request behind it.
    /// </summary>
    public Guid? FeedbackRequestId { get; set; }
    public Guid? CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public Guid? OrderId { get; set; }
    public string? OrderNumber { get; set; }
    public Guid? BranchId { get; set; }
    public string? BranchName { get; set; }
    public FeedbackSource Source { get; set; }
    public FeedbackStatus Status { get; set; }

    // Ratings
    public int OverallRating { get; set; }
    public int? FoodQualityRating { get; set; }
    public int? ServiceRating { get; set; }
    public int? AmbianceRating { get; set; }
    public int? ValueForMoneyRating { get; set; }
    public int? CleanlinessRating { get; set; }
    public int? DeliveryRating { get; set; }
    /// <summary>
    /// A stored value, not computed in this class from the ratings above.
    /// </summary>
    public decimal AverageRating { get; set; }

    // Comments
    public string? Comments { get; set; }
    public string? PositiveHighlights { get; set; }
    public string? ImprovementSuggestions { get; set; }

    // Guest info (for anonymous feedback)
    public string? GuestName { get; set; }
    public string? GuestEmail { get; set; }

    // Response
    public string? ResponseText { get; set; }
    public DateTime? RespondedAt { get; set; }

    // Follow-up
    public bool RequiresFollowUp { get; set; }
    public string? FollowUpNotes { get; set; }
    public DateTime? FollowedUpAt { get; set; }

    // Tags/Categories
    public string? Tags { get; set; }

    public DateTime CreatedOn { get; set; }
}

public class FeedbackRequestDto
{
    public Guid Id { get; set; }
    public Guid? CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public Guid? OrderId { get; set; }
    public string? OrderNumber { get; set; }
    public Guid? BranchId { get; set; }
    public string? BranchName { get; set; }
    /// <summary>
    /// This code is the only identifier SubmitFeedbackRequest carries back, so it is what ties a
    /// submission to its request.
    /// </summary>
    public string UniqueCode { get; set; } = null!;
    public string? QrCodeUrl { get; set; }
    public DateTime ExpiresAt { get; set; }
    public FeedbackSource Source { get; set; }
    public FeedbackRequestStatus Status { get; set; }
    public string? SentToEmail { get; set; }
    public string? SentToPhone { get; set; }
    public DateTime? SentAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public Guid? FeedbackId { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class CreateFeedbackRequestRequest
{
    public Guid? CustomerId { get; set; }
    public Guid? OrderId { get; set; }
    public Guid? BranchId { get; set; }
    /// <summary>
    /// A relative duration, defaulting to 72 hours (three days). FeedbackRequestDto instead carries
    /// the absolute ExpiresAt.
    /// </summary>
    public int ExpiryHours { get; set; } = 72;
    public FeedbackSource Source { get; set; }
    /// <summary>
    /// Independent flags: both, one or neither channel may be requested.
    /// </summary>
    public bool SendEmail { get; set; }
    public bool SendSms { get; set; }
}

public class SubmitFeedbackRequest
{
    public string UniqueCode { get; set; } = null!;

    // Ratings
    public int OverallRating { get; set; }
    public int? FoodQualityRating { get; set; }
    public int? ServiceRating { get; set; }
    public int? AmbianceRating { get; set; }
    public int? ValueForMoneyRating { get; set; }
    public int? CleanlinessRating { get; set; }
    public int? DeliveryRating { get; set; }

    // Comments
    public string? Comments { get; set; }
    public string? PositiveHighlights { get; set; }
    public string? ImprovementSuggestions { get; set; }

    // Guest info
    public string? GuestName { get; set; }
    public string? GuestEmail { get; set; }
    /// <summary>
    /// The submission accepts a guest phone, but FeedbackDto has no matching field, so it is not
    /// returned in that shape.
    /// </summary>
    public string? GuestPhone { get; set; }
}

public class RespondToFeedbackRequest
{
    public Guid FeedbackId { get; set; }
    public string? ResponseText { get; set; }
}

public class FeedbackFilterRequest
{
    public Guid? BranchId { get; set; }
    public Guid? CustomerId { get; set; }
    public FeedbackStatus? Status { get; set; }
    public FeedbackSource? Source { get; set; }
    /// <summary>
    /// Both bounds are optional, and nothing here checks that MinRating is not greater than
    /// MaxRating.
    /// </summary>
    public int? MinRating { get; set; }
    public int? MaxRating { get; set; }
    public bool? RequiresFollowUp { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}

public class FeedbackSummaryDto
{
    public int TotalFeedback { get; set; }
    public decimal AverageOverallRating { get; set; }
    public decimal AverageFoodRating { get; set; }
    public decimal AverageServiceRating { get; set; }
    public decimal AverageAmbianceRating { get; set; }
    public decimal AverageValueRating { get; set; }
    /// <summary>
    /// The thresholds for positive, neutral and negative are not defined in these types.
    /// </summary>
    public int PositiveCount { get; set; }
    public int NeutralCount { get; set; }
    public int NegativeCount { get; set; }
    public int PendingFollowUpCount { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so a key that is missing means no entry was recorded, not a
    /// stored zero.
    /// </summary>
    public Dictionary<int, int> RatingDistribution { get; set; } = new();
}
