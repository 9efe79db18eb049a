/*
 * Calls the inventory category endpoints through an injected IApiClient and builds each Result by
 * hand instead of through a shared wrapper. Every method sends one request, wraps the response as
 * a success, and catches ApiException to return its message as a failure. GetByIdAsync,
 * UpdateAsync and DeleteAsync first catch ApiNotFoundException and return the fixed text "Category
 * not found". Exceptions of any other type pass to the caller. UpdateAsync rejects a mismatched id
 * before anything is sent.
 */
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Categories;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.Inventory;

public class CategoryClient : ICategoryClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/categories";

    public CategoryClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<CategoryDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            var category = await _apiClient.GetAsync<CategoryDto>($"{BaseUrl}/{id}", cancellationToken: cancellationToken);
            return Result<CategoryDto>.Success(category);
        }
        catch (ApiNotFoundException)
        {
            // The not-found case is caught ahead of the general ApiException handler, so callers
            // get this fixed message instead of the exception's own text.
            return Result<CategoryDto>.Failure("Category not found");
        }
        catch (ApiException ex)
        {
            return Result<CategoryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<PaginatedList<CategoryDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        bool includeSubCategories = false,
        CancellationToken cancellationToken = default)
    {
        // Every paging, sorting and filter argument, null ones included, goes into an anonymous
        // object whose property names match the parameter names. That object is handed to GetAsync
        // as the query source, and the defaults ask for page 1 with 10 items.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            includeSubCategories
        };

        // Any ApiException from listing becomes a failed Result.
        try
        {
            var result = await _apiClient.GetAsync<PaginatedList<CategoryDto>>(BaseUrl, queryParams, cancellationToken);
            return Result<PaginatedList<CategoryDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<CategoryDto>>.Failure(ex.Message);
        }
    }

    public async Task<Result<CategoryDto>> CreateAsync(CreateCategoryRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // Create has no not-found mapping, so any ApiException becomes a failure carrying that
            // exception's message.
            var category = await _apiClient.PostAsync<CreateCategoryRequest, CategoryDto>(BaseUrl, request, cancellationToken);
            return Result<CategoryDto>.Success(category);
        }
        catch (ApiException ex)
        {
            return Result<CategoryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<CategoryDto>> UpdateAsync(Guid id, UpdateCategoryRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // The Guid is formatted by ToString as lowercase hyphenated digits and compared as an
            // ordinal string. An Id in uppercase or wrapped in braces therefore fails here even if
            // it names the same Guid, and no request is sent. A null request throws here, outside
            // the ApiException handling.
            if (id.ToString() != request.Id)
            {
                return Result<CategoryDto>.Failure("Category ID in URL does not match request body");
            }

            var category = await _apiClient.PutAsync<UpdateCategoryRequest, CategoryDto>($"{BaseUrl}/{id}", request, cancellationToken);
            return Result<CategoryDto>.Success(category);
        }
        catch (ApiNotFoundException)
        {
            return Result<CategoryDto>.Failure("Category not found");
        }
        catch (ApiException ex)
        {
            return Result<CategoryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // The response is read as object and discarded, so success is reported as true
            // whenever DeleteAsync returns without throwing.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/{id}", cancellationToken);
            return Result<bool>.Success(true);
        }
        catch (ApiNotFoundException)
        {
            return Result<bool>.Failure("Category not found");
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }
}
