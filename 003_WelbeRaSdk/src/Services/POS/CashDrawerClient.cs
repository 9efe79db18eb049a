/*
 * Wraps the cash drawer endpoints of a remote API for point-of-sale callers. Each method builds a
 * route from BaseUrl or a literal path, passes either an anonymous query object (reads) or a typed
 * request body (writes) to the injected IApiClient, and awaits the reply. The reply is
 * deserialized as a Result, so a server-reported failure is returned unchanged. Only a null reply
 * is replaced locally with a Failure carrying a fixed message. The only shared state is the
 * read-only API client, so no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;


namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// SDK client for Cash Drawer operations.
/// </summary>
public class CashDrawerClient : BaseSdkClient, ICashDrawerClient
{
    /// <summary>
    /// Set once in the constructor and used by every method to send the request.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Prefix for the id-based and list routes; the open-drawers and transactions methods spell out
    /// the same prefix in literal strings, so changing this constant does not move them.
    /// </summary>
    private const string BaseUrl = "api/pos/cash-drawers";

    public CashDrawerClient(IApiClient apiClient)
    {
        // Throwing here means the methods below can call the client without null checks.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<CashDrawerDto>> GetByIdAsync(
        Guid cashDrawerId,
        bool includeExpectedAmount = true,
        CancellationToken cancellationToken = default)
    {
        // includeExpectedAmount defaults to true, so a plain GetByIdAsync(id) asks for the
        // expected amount unless the caller passes false.
        var queryParams = new { includeExpectedAmount };
        var result = await _apiClient.GetAsync<Result<CashDrawerDto>>(
            $"{BaseUrl}/{cashDrawerId}",
            queryParams,
            cancellationToken);

        // A null reply becomes a Failure; a non-null Result, successful or not, is passed through
        // as is.
        return result ?? Result<CashDrawerDto>.Failure("Failed to get cash drawer");
    }


    public async Task<Result<List<CashDrawerListDto>>> GetOpenDrawersAsync(
        CancellationToken cancellationToken = default)
    {
        // No query object is sent; the fixed "open" path alone selects the drawers.
        var result = await _apiClient.GetAsync<Result<List<CashDrawerListDto>>>(
            $"api/pos/cash-drawers/open",
            null,
            cancellationToken);

        return result ?? Result<List<CashDrawerListDto>>.Failure("Failed to get open drawers");
    }

    public async Task<Result<PaginatedList<CashDrawerListDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = null,
        CashDrawerStatus? status = null,
        Guid? employeeId = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? sortBy = null,
        bool sortDescending = false,
        CancellationToken cancellationToken = default)
    {
        // All filters travel in one anonymous object, including null ones. How nulls are rendered
        // in the query string is up to IApiClient. Paging values are not checked here, so pageSize
        // 0 is sent as 0.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            status,
            employeeId,
            startDate,
            endDate,
            sortBy,
            sortDescending
        };

        var result = await _apiClient.GetAsync<Result<PaginatedList<CashDrawerListDto>>>(
            BaseUrl,
            queryParams,
            cancellationToken);

        return result ?? Result<PaginatedList<CashDrawerListDto>>.Failure("Failed to get cash drawers");
    }

    /// <summary>
    /// Unlike GetAllAsync, sortDescending defaults to true here. A call with no arguments asks for
    /// page 1 of 20 rows in descending order.
    /// </summary>
    public async Task<Result<PaginatedList<CashTransactionDto>>> GetTransactionsAsync(
        Guid? cashDrawerId = null,
        CashTransactionType? transactionType = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        int pageNumber = 1,
        int pageSize = 20,
        string? sortBy = null,
        bool sortDescending = true,
        CancellationToken cancellationToken = default)
    {
        // cashDrawerId is optional and goes in the query rather than the route, so leaving it null
        // sends no drawer filter value.
        var queryParams = new
        {
            cashDrawerId,
            transactionType,
            startDate,
            endDate,
            pageNumber,
            pageSize,
            sortBy,
            sortDescending
        };

        var result = await _apiClient.GetAsync<Result<PaginatedList<CashTransactionDto>>>(
            "api/pos/cash-drawers/transactions",
            queryParams,
            cancellationToken);

        return result ?? Result<PaginatedList<CashTransactionDto>>.Failure("Failed to get transactions");
    }

    /// <summary>
    /// The request body is posted to the bare collection route; the created drawer comes back
    /// inside the Result.
    /// </summary>
    public async Task<Result<CashDrawerDto>> CreateAsync(
        CreateCashDrawerRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<CreateCashDrawerRequest, Result<CashDrawerDto>>(
            BaseUrl,
            request,
            cancellationToken);

        return result ?? Result<CashDrawerDto>.Failure("Failed to create cash drawer");
    }

    /// <summary>
    /// The drawer id goes in the route and the opening details in the body.
    /// </summary>
    public async Task<Result<CashDrawerDto>> OpenAsync(
        Guid cashDrawerId,
        OpenCashDrawerRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<OpenCashDrawerRequest, Result<CashDrawerDto>>(
            $"{BaseUrl}/{cashDrawerId}/open",
            request,
            cancellationToken);

        return result ?? Result<CashDrawerDto>.Failure("Failed to open cash drawer");
    }

    /// <summary>
    /// No drawer id is in the route, so only the request body is sent to identify what to open.
    /// </summary>
    public async Task<Result<CashDrawerDto>> OpenForBranchAsync(
        OpenCashDrawerRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<OpenCashDrawerRequest, Result<CashDrawerDto>>(
            "api/pos/cash-drawers/open-for-branch",
            request,
            cancellationToken);

        return result ?? Result<CashDrawerDto>.Failure("Failed to open cash drawer");
    }

    /// <summary>
    /// Shares the drawer-id route pattern of OpenAsync, with "close" in place of "open".
    /// </summary>
    public async Task<Result<CashDrawerDto>> CloseAsync(
        Guid cashDrawerId,
        CloseCashDrawerRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<CloseCashDrawerRequest, Result<CashDrawerDto>>(
            $"{BaseUrl}/{cashDrawerId}/close",
            request,
            cancellationToken);

        return result ?? Result<CashDrawerDto>.Failure("Failed to close cash drawer");
    }

    /// <summary>
    /// Returns the recorded cash transaction rather than the updated drawer.
    /// </summary>
    public async Task<Result<CashTransactionDto>> RecordDropAsync(
        Guid cashDrawerId,
        CashDropRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<CashDropRequest, Result<CashTransactionDto>>(
            $"{BaseUrl}/{cashDrawerId}/drop",
            request,
            cancellationToken);

        return result ?? Result<CashTransactionDto>.Failure("Failed to record cash drop");
    }

    /// <summary>
    /// Mirrors RecordDropAsync with the "pickup" route and its own request type.
    /// </summary>
    public async Task<Result<CashTransactionDto>> RecordPickupAsync(
        Guid cashDrawerId,
        CashPickupRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.PostAsync<CashPickupRequest, Result<CashTransactionDto>>(
            $"{BaseUrl}/{cashDrawerId}/pickup",
            request,
            cancellationToken);

        return result ?? Result<CashTransactionDto>.Failure("Failed to record cash pickup");
    }
}
