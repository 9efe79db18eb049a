/*
 * Wraps the table-section endpoints under api/pos/table-sections. Generic create, read, update and
 * delete come from EntityClient, and this class adds an active-sections list and a filtered paged
 * listing. Calls go through ExecuteApiCall as lambdas over IApiClient. UpdateAsync checks the
 * route id against the body before delegating to the base.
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
/// Client for TableSection operations
/// </summary>
public class TableSectionClient : EntityClient<TableSectionDto, CreateTableSectionRequest, UpdateTableSectionRequest>, ITableSectionClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/table-sections";

    public TableSectionClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc/>
    public Task<Result<List<TableSectionDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        // Returns the list from the active route with no query object.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TableSectionDto>>(
            $"{BaseUrl}/active", cancellationToken: cancellationToken));
    }

    /// <inheritdoc/>
    public Task<Result<PaginatedList<TableSectionDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = null,
        bool? isActive = null,
        string? sortBy = null,
        bool sortDescending = false,
        CancellationToken cancellationToken = default)
    {
        // Filters travel as one anonymous query object. The defaults give page 1 with 20 items,
        // isActive null and sortDescending false.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            isActive,
            sortBy,
            sortDescending
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<TableSectionDto>>(
            $"{BaseUrl}", queryParams, cancellationToken));
    }

    /// <inheritdoc/>
    public override async Task<Result<TableSectionDto>> UpdateAsync(Guid id, UpdateTableSectionRequest request,
        CancellationToken cancellationToken = default)
    {
        // A mismatched id returns a failure Result before any request is sent. A null request
        // throws when Id is read.
        if (id != request.Id)
        {
            return Result<TableSectionDto>.Failure("Section ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }
}
