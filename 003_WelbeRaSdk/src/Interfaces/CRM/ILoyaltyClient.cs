/*
 * Declares loyalty-points operations: balance, history, manual adjustments, bonus awards, upcoming
 * expiry and a points estimate for an order. Each result is wrapped in Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Loyalty;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface ILoyaltyClient
{
    Task<Result<LoyaltyBalanceDto>> GetCustomerBalanceAsync(Guid customerId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Paging defaults to page 1 of 20. The result is a plain sequence with no page metadata.
    /// </summary>
    Task<Result<IEnumerable<LoyaltyTransactionDto>>> GetTransactionHistoryAsync(Guid customerId, int page = 1, int pageSize = 20, CancellationToken cancellationToken = default);
    Task<Result<LoyaltyTransactionDto>> AdjustPointsAsync(AdjustPointsRequest request, CancellationToken cancellationToken = default);
    Task<Result<LoyaltyTransactionDto>> AwardBonusPointsAsync(AwardBonusPointsRequest request, CancellationToken cancellationToken = default);
    Task<Result<PointsExpiryInfoDto>> GetPointsExpiringSoonAsync(Guid customerId, int withinDays = 30, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes only a decimal order total, with no customer id, and yields a whole number of points.
    /// </summary>
    Task<Result<int>> CalculatePointsForOrderAsync(decimal orderTotal, CancellationToken cancellationToken = default);
}
