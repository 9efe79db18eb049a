/*
 * Declares the asynchronous feedback operations. Each returns a Result wrapper around its DTO
 * rather than the bare value. Feedback can be read by id, paged through a filter request, listed
 * when it needs follow-up, or summarised. It is changed by responding to it or by the two
 * follow-up markers. Feedback requests are created and then looked up by a unique code string.
 * Submitting feedback returns the resulting feedback DTO.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Feedback;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface IFeedbackClient
{
    Task<Result<FeedbackDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<PaginatedList<FeedbackDto>>> GetAllAsync(FeedbackFilterRequest filter, CancellationToken cancellationToken = default);
    Task<Result<IEnumerable<FeedbackDto>>> GetRequiringFollowUpAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// All three filters default to null, so calling with no arguments sends no branch or date
    /// bounds.
    /// </summary>
    Task<Result<FeedbackSummaryDto>> GetSummaryAsync(Guid? branchId = null, DateTime? fromDate = null, DateTime? toDate = null, CancellationToken cancellationToken = default);
    Task<Result<FeedbackDto>> RespondAsync(RespondToFeedbackRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both follow-up markers take the feedback id plus a free-text note, and return the feedback
    /// DTO.
    /// </summary>
    Task<Result<FeedbackDto>> MarkFollowUpRequiredAsync(Guid id, string notes, CancellationToken cancellationToken = default);
    Task<Result<FeedbackDto>> MarkFollowedUpAsync(Guid id, string notes, CancellationToken cancellationToken = default);
    Task<Result<FeedbackRequestDto>> CreateRequestAsync(CreateFeedbackRequestRequest request, CancellationToken cancellationToken = default);
    Task<Result<FeedbackRequestDto>> GetRequestByCodeAsync(string uniqueCode, CancellationToken cancellationToken = default);
    Task<Result<FeedbackDto>> SubmitFeedbackAsync(SubmitFeedbackRequest request, CancellationToken cancellationToken = default);
}
