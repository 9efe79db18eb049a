/*
 * Client for loyalty points: balances, paged transaction history, points expiring soon, and manual
 * adjustments or bonus awards. Each call builds a route, under a customer path where one applies,
 * and hands the IApiClient request to the inherited ExecuteApiCall. Points for an order are
 * computed by the server, not here.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Loyalty;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// SDK client for Loyalty Program operations.
/// </summary>
public class LoyaltyClient : BaseSdkClient, ILoyaltyClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/loyalty";

    public LoyaltyClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<LoyaltyBalanceDto>> GetCustomerBalanceAsync(Guid customerId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<LoyaltyBalanceDto>($"{BaseUrl}/customers/{customerId}/balance", cancellationToken: cancellationToken));
    }

    public Task<Result<IEnumerable<LoyaltyTransactionDto>>> GetTransactionHistoryAsync(Guid customerId, int page = 1, int pageSize = 20, CancellationToken cancellationToken = default)
    {
        // Defaults are page 1 and pageSize 20, sent as given. This method does not check them, so
        // page 0, for example, reaches the server unchanged.
        var queryParams = new { page, pageSize };
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<IEnumerable<LoyaltyTransactionDto>>($"{BaseUrl}/customers/{customerId}/transactions", queryParams, cancellationToken));
    }

    public Task<Result<LoyaltyTransactionDto>> AdjustPointsAsync(AdjustPointsRequest request, CancellationToken cancellationToken = default)
    {
        // The adjust and bonus routes are written out in full rather than built from BaseUrl.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AdjustPointsRequest, LoyaltyTransactionDto>("api/crm/loyalty/adjust", request, cancellationToken));
    }

    public Task<Result<LoyaltyTransactionDto>> AwardBonusPointsAsync(AwardBonusPointsRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AwardBonusPointsRequest, LoyaltyTransactionDto>("api/crm/loyalty/bonus", request, cancellationToken));
    }

    public Task<Result<PointsExpiryInfoDto>> GetPointsExpiringSoonAsync(Guid customerId, int withinDays = 30, CancellationToken cancellationToken = default)
    {
        // withinDays defaults to 30 and is forwarded unchanged; no range check happens here.
        var queryParams = new { withinDays };
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PointsExpiryInfoDto>($"{BaseUrl}/customers/{customerId}/expiring", queryParams, cancellationToken));
    }

    public Task<Result<int>> CalculatePointsForOrderAsync(decimal orderTotal, CancellationToken cancellationToken = default)
    {
        // Only the order total is sent. The int returned is whatever points figure the server
        // computes, so no earn rate lives on the client.
        var queryParams = new { orderTotal };
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<int>("api/crm/loyalty/calculate", queryParams, cancellationToken));
    }
}
