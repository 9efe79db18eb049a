/*
 * Wraps the product attribute type endpoints of the inventory API so that API errors come back as
 * a Result instead of an exception. Each method builds a path under one base route, sends it
 * through the shared IApiClient, and turns the reply or a caught ApiException into Success or
 * Failure. Not-found errors on single-item calls get a fixed message, while other API errors pass
 * on their own message. Exceptions of any other type reach the caller.
 */
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductAttributes;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductAttributeTypeClient : IProductAttributeTypeClient
{
    /// <summary>
    /// Injected transport used by every method; the constructor rejects null, so the methods never
    /// check it again.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Root route: item calls append "/{id}" and the active list appends "/active".
    /// </summary>
    private const string BaseUrl = "api/inventory/product-attribute-types";

    public ProductAttributeTypeClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<ProductAttributeTypeDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.GetAsync<ProductAttributeTypeDto>(
                $"{BaseUrl}/{id}",
                cancellationToken: cancellationToken);
            return Result<ProductAttributeTypeDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            // A not-found reply gets this fixed text instead of the server's message. This clause
            // is listed before the general ApiException one, so it is tried first.
            return Result<ProductAttributeTypeDto>.Failure("Product attribute type not found");
        }
        catch (ApiException ex)
        {
            return Result<ProductAttributeTypeDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<PaginatedList<ProductAttributeTypeDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        string? appliesTo = null,
        string? dataType = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // All filters travel as one anonymous object that GetAsync receives as query
            // parameters. With no arguments it carries pageNumber 1, pageSize 10 and
            // sortDescending false, and leaves the other fields null.
            var queryParams = new
            {
                pageNumber,
                pageSize,
                searchTerm,
                sortBy,
                sortDescending,
                isActive,
                appliesTo,
                dataType
            };

            var response = await _apiClient.GetAsync<PaginatedList<ProductAttributeTypeDto>>(
                BaseUrl,
                queryParams,
                cancellationToken);
            return Result<PaginatedList<ProductAttributeTypeDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<ProductAttributeTypeDto>>.Failure(ex.Message);
        }
    }

    public async Task<Result<List<ProductAttributeTypeDto>>> GetActiveAsync(
        string? appliesTo = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Only appliesTo is sent as a filter, and it stays null unless the caller passes one.
            var response = await _apiClient.GetAsync<List<ProductAttributeTypeDto>>(
                $"{BaseUrl}/active",
                queryParams: new { appliesTo },
                cancellationToken: cancellationToken);
            return Result<List<ProductAttributeTypeDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<List<ProductAttributeTypeDto>>.Failure(ex.Message);
        }
    }

    public async Task<Result<ProductAttributeTypeDto>> CreateAsync(
        CreateProductAttributeTypeRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Any ApiException from the post becomes a Failure carrying the exception message;
            // creation has no special not-found text.
            var response = await _apiClient.PostAsync<CreateProductAttributeTypeRequest, ProductAttributeTypeDto>(
                BaseUrl,
                request,
                cancellationToken);
            return Result<ProductAttributeTypeDto>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<ProductAttributeTypeDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<ProductAttributeTypeDto>> UpdateAsync(
        Guid id,
        UpdateProductAttributeTypeRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The route id and the body id must agree. For example, id A with request.Id B returns
            // this Failure before any request is sent. The request must not be null, because its
            // Id is read here and a NullReferenceException is not among the caught types.
            if (id != request.Id)
            {
                return Result<ProductAttributeTypeDto>.Failure("Product attribute type ID in URL does not match request body");
            }

            var response = await _apiClient.PutAsync<UpdateProductAttributeTypeRequest, ProductAttributeTypeDto>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);
            return Result<ProductAttributeTypeDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<ProductAttributeTypeDto>.Failure("Product attribute type not found");
        }
        catch (ApiException ex)
        {
            return Result<ProductAttributeTypeDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The reply body is discarded. Reaching the next line only means the delete did not
            // throw, so success is always true and failures come only through the catch clauses.
            await _apiClient.DeleteAsync<object>(
                $"{BaseUrl}/{id}",
                cancellationToken: cancellationToken);
            return Result<bool>.Success(true);
        }
        catch (ApiNotFoundException)
        {
            return Result<bool>.Failure("Product attribute type not found");
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }
}
