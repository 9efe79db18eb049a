/*
 * Declares tip handling: reading tips by order or by employee over a date range, a branch's daily
 * summary, and tip pools with their per-employee distributions. A pool is distributed using a
 * DistributeTipsDto and can be closed. Each individual distribution is then marked paid with a
 * payout method string.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Tips;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface ITipClient
{
    Task<Result<List<TipDto>>> GetByOrderAsync(Guid orderId, CancellationToken cancellationToken = default);
    Task<Result<List<TipDto>>> GetByEmployeeAsync(Guid employeeId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<TipSummaryDto>> GetDailySummaryAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default);
    Task<Result<TipPoolDto>> GetPoolByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<List<TipPoolDto>>> GetOpenPoolsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<Result<List<TipPoolDistributionDto>>> GetUnpaidDistributionsAsync(Guid employeeId, CancellationToken cancellationToken = default);
    Task<Result<TipDto>> AddTipAsync(CreateTipDto request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes the pool id separately from the distribution request and returns the updated pool.
    /// </summary>
    Task<Result<TipPoolDto>> DistributePoolAsync(Guid poolId, DistributeTipsDto request, CancellationToken cancellationToken = default);
    Task<Result<TipPoolDto>> ClosePoolAsync(Guid poolId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes the id of a single distribution, not of the pool, plus a free-text payout method.
    /// </summary>
    Task<Result<TipPoolDistributionDto>> MarkDistributionPaidAsync(Guid distributionId, string payoutMethod, CancellationToken cancellationToken = default);
}
