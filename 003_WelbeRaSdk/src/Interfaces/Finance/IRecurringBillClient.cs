using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.RecurringBills;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for recurring bill management operations.
/// </summary>
public interface IRecurringBillClient :
    IEntityClient<RecurringBillDto, CreateRecurringBillRequest, UpdateRecurringBillRequest>
{
    /// <summary>
    /// Gets all recurring bills.
    /// </summary>
    Task<Result<IEnumerable<RecurringBillDto>>> GetAllAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Pauses an active recurring bill.
    /// </summary>
    Task<Result<RecurringBillDto>> PauseAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Resumes a paused recurring bill.
    /// </summary>
    Task<Result<RecurringBillDto>> ResumeAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Ends a recurring bill schedule.
    /// </summary>
    Task<Result<RecurringBillDto>> EndAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Manually triggers generation of a supplier bill from the recurring bill template.
    /// </summary>
    Task<Result<GenerateRecurringBillResultDto>> GenerateNowAsync(
        Guid id,
        CancellationToken cancellationToken = default);
}
