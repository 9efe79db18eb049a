/*
 * Wraps the table endpoints under api/pos/tables. Create, read, update and delete come from the
 * generic EntityClient base. This class adds lookups by section, merged-table queries, a filtered
 * paged listing, status updates, and merge and unmerge. Each endpoint call is a lambda over
 * IApiClient handed to ExecuteApiCall, which returns the outcome as a Result. Both update paths
 * compare the route id with the body's Id and fail locally on a mismatch, so no request is sent.
 */
using System;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS.Tables;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Tables;

namespace WelbeRa.Sdk.Services.POS.Tables;

/// <summary>
/// Client for Table operations
/// </summary>
public class TableClient : EntityClient<TableDto, CreateTableRequest, UpdateTableRequest>, ITableClient
{
    /// <summary>
    /// This is the same client instance the base receives, kept here for the table-specific
    /// endpoints below.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/tables";

    public TableClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc/>
    public Task<Result<List<TableDto>>> GetBySectionAsync(Guid sectionId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TableDto>>(
            $"{BaseUrl}/section/{sectionId}", cancellationToken: cancellationToken));
    }

    /// <inheritdoc/>
    public Task<Result<List<TableDto>>> GetMergedTablesAsync(Guid tableId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TableDto>>(
            $"{BaseUrl}/{tableId}/merged-tables", cancellationToken: cancellationToken));
    }

    /// <inheritdoc/>
    public Task<Result<PaginatedList<TableDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = null,
        Guid? sectionId = null,
        string? status = null,
        bool? isReservable = null,
        string? sortBy = null,
        bool sortDescending = false,
        CancellationToken cancellationToken = default)
    {
        // All filters go in one anonymous object passed as the query argument. Called with no
        // arguments, it asks for page 1 with a page size of 20, every filter member null, and
        // ascending sort.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sectionId,
            status,
            isReservable,
            sortBy,
            sortDescending
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<TableDto>>(
            $"{BaseUrl}", queryParams, cancellationToken));
    }

    /// <inheritdoc/>
    public override async Task<Result<TableDto>> UpdateAsync(Guid id, UpdateTableRequest request,
        CancellationToken cancellationToken = default)
    {
        // A body Id that differs from the route id returns a failure Result without calling the
        // base. For example, id A with body Id B fails here. A null request throws when Id is
        // read.
        if (id != request.Id)
        {
            return Result<TableDto>.Failure("Table ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }

    /// <inheritdoc/>
    public Task<Result<bool>> UpdateStatusAsync(Guid id, UpdateTableStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (id != request.Id)
        {
            // The method is not async, so the failure is wrapped with Task.FromResult to match the
            // Task return type.
            return Task.FromResult(Result<bool>.Failure("Table ID in URL does not match request body"));
        }

        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateTableStatusRequest, bool>(
            $"{BaseUrl}/{id}/status", request, cancellationToken));
    }

    /// <inheritdoc/>
    public Task<Result<bool>> MergeTablesAsync(MergeTablesRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<MergeTablesRequest, bool>(
            $"{BaseUrl}/merge", request, cancellationToken));
    }

    /// <inheritdoc/>
    public Task<Result<bool>> UnmergeTablesAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Unmerging sends a null body, and only the table id in the path identifies what to
        // unmerge.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
            $"{BaseUrl}/{id}/unmerge", null, cancellationToken));
    }
}
