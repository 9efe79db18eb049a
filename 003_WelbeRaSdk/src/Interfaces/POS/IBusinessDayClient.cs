using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.BusinessDays;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// API client interface for BusinessDay management endpoints and operations.
/// </summary>
public interface IBusinessDayClient
{
    /// <summary>
    /// Gets a business day by ID.
    /// </summary>
    Task<Result<BusinessDayDto>> GetByIdAsync(
        Guid businessDayId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the currently open business day for a branch.
    /// </summary>
    Task<Result<BusinessDayDto>> GetOpenBusinessDayAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets business days by branch with optional filters.
    /// </summary>
    Task<Result<List<BusinessDayListDto>>> GetByBranchAsync(
        Guid branchId,
        DateOnly? fromDate = null,
        DateOnly? toDate = null,
        BusinessDayStatus? status = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets recent business days for a branch.
    /// </summary>
    Task<Result<List<BusinessDayListDto>>> GetRecentAsync(
        Guid branchId,
        int count = 7,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets business days that are pending review (closed but not approved).
    /// </summary>
    Task<Result<List<BusinessDayListDto>>> GetPendingReviewAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the current business day open status.
    /// </summary>
    Task<Result<BusinessDayOpenInfoDto>> GetOpenInfoAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Opens a new business day for a branch.
    /// </summary>
    Task<Result<BusinessDayDto>> OpenBusinessDayAsync(
        Guid branchId,
        OpenBusinessDayRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Closes an open business day.
    /// </summary>
    Task<Result<BusinessDayCloseResultDto>> CloseBusinessDayAsync(
        Guid businessDayId,
        CloseBusinessDayRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Approves a closed business day.
    /// </summary>
    Task<Result<BusinessDayDto>> ApproveBusinessDayAsync(
        Guid businessDayId,
        ApproveBusinessDayRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns open business days on this branch that are older than the configured
    /// stale-close threshold (<c>BranchPosSettings.AutoCloseStaleBusinessDaysAfterHours</c>).
    /// Read-only diagnostic; returns an empty list when the per-branch setting is 0
    /// (feature disabled). The POS auto-closes these silently on login;
    /// this is the manager-facing diagnostic dashboard consumer.
    /// </summary>
    Task<Result<List<BusinessDayListDto>>> GetStaleBusinessDaysAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Force-fires the same outcome the login-time silent auto-close produces, on demand
    /// (the manager diagnostic dashboard "close stale days now" action). Threshold
    /// comes from <c>BranchPosSettings.AutoCloseStaleBusinessDaysAfterHours</c> — no
    /// body parameter, the per-branch setting is single source of truth. Idempotent: a
    /// second call right after the first closes nothing, and a 0-setting / errored branch
    /// is a silent no-op (Success with all-empty lists). Emits the fraud-observability
    /// notification (CloseMethod=Forced) for each closed day.
    /// </summary>
    Task<Result<AutoCloseStaleDaysResult>> AutoCloseStaleBusinessDaysAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns this branch's closed (shift-reconciled) business days still awaiting manager
    /// approval — the "Pending manager review" panel. Kept distinct from
    /// <c>GetStaleBusinessDaysAsync</c>, which covers still-open days.
    /// </summary>
    Task<Result<List<BusinessDayListDto>>> GetAutoClosedPendingReviewAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);
}
