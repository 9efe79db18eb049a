using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.JournalEntries;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for journal entry management operations.
/// </summary>
public interface IJournalEntryClient : IEntityClient<JournalEntryDto, CreateJournalEntryRequest, UpdateJournalEntryRequest>
{
    /// <summary>
    /// Gets paginated journal entries with optional filtering.
    /// </summary>
    Task<Result<PaginatedList<JournalEntrySummaryDto>>> GetAllAsync(
        JournalEntryFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Posts a journal entry to the general ledger.
    /// </summary>
    Task<Result<JournalEntryDto>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Submits a journal entry for approval.
    /// </summary>
    Task<Result<JournalEntryDto>> SubmitForApprovalAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Voids a journal entry.
    /// </summary>
    Task<Result<JournalEntryDto>> VoidAsync(
        Guid id,
        VoidJournalEntryRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Reverses a posted journal entry by creating offsetting entries.
    /// </summary>
    Task<Result<JournalEntryDto>> ReverseAsync(
        Guid id,
        ReverseJournalEntryRequest request,
        CancellationToken cancellationToken = default);
}
