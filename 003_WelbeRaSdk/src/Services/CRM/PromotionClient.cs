/*
 * Exposes the CRM promotion offer endpoints as typed calls that return Result values. Each method
 * forms a route, passes an IApiClient call to the inherited ExecuteApiCall and returns that task
 * directly. The paged listing differs from the other methods: it assembles its own query string
 * and passes no query object. Offers can be listed, fetched, checked by code, created, updated,
 * switched on or off and deleted.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Promotions;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// Client for Promotion operations (CRM Promotion Offers)
/// </summary>
public class PromotionClient : BaseSdkClient, IPromotionClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/promotions";

    public PromotionClient(IApiClient apiClient)
    {
        // A null client is rejected at construction, so no method has to check for one.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<PromotionOfferDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        bool? isActive = null,
        bool? isPublic = null,
        string? searchTerm = null,
        CancellationToken cancellationToken = default)
    {
        // The two paging keys are always present, and the optional filters below are added only
        // when set. string.Join then puts & between the pairs. Bool values print as True or False.
        // For example, page 2, size 10, isActive true and search term a b give
        // api/crm/promotions?pageNumber=2&pageSize=10&isActive=True&searchTerm=a%20b.
        var queryParams = new List<string>
        {
            $"pageNumber={pageNumber}",
            $"pageSize={pageSize}"
        };

        if (isActive.HasValue)
            queryParams.Add($"isActive={isActive.Value}");

        if (isPublic.HasValue)
            queryParams.Add($"isPublic={isPublic.Value}");

        // Empty or whitespace-only search terms are skipped. Other terms are escaped so that
        // spaces, & or = inside them cannot split the query into extra pairs.
        if (!string.IsNullOrWhiteSpace(searchTerm))
            queryParams.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");

        var queryString = string.Join("&", queryParams);
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PromotionOfferDto>>(
            $"api/crm/promotions?{queryString}", null, cancellationToken));
    }

    /// <summary>
    /// Takes no filters or paging; the server decides which offers count as valid.
    /// </summary>
    public Task<Result<List<PromotionOfferDto>>> GetValidPromotionsAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<PromotionOfferDto>>(
            "api/crm/promotions/valid", null, cancellationToken));
    }

    public Task<Result<PromotionOfferDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<PromotionOfferDto>(
            $"{BaseUrl}/{id}", null, cancellationToken));
    }

    public Task<Result<PromotionValidationResult>> ValidateCodeAsync(
        ValidatePromotionRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<ValidatePromotionRequest, PromotionValidationResult>(
            "api/crm/promotions/validate",
            request,
            cancellationToken));
    }

    public Task<Result<PromotionOfferDto>> CreateAsync(
        CreatePromotionOfferRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreatePromotionOfferRequest, PromotionOfferDto>(
            BaseUrl,
            request,
            cancellationToken));
    }

    public Task<Result<PromotionOfferDto>> UpdateAsync(
        Guid id,
        UpdatePromotionOfferRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdatePromotionOfferRequest, PromotionOfferDto>(
            $"{BaseUrl}/{id}",
            request,
            cancellationToken));
    }

    public Task<Result<PromotionOfferDto>> ActivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Sends an empty anonymous object as the body rather than null, and DeactivateAsync does
        // the same.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PromotionOfferDto>(
            $"{BaseUrl}/{id}/activate",
            new { },
            cancellationToken));
    }

    public Task<Result<PromotionOfferDto>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PromotionOfferDto>(
            $"{BaseUrl}/{id}/deactivate",
            new { },
            cancellationToken));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>(
            $"{BaseUrl}/{id}",
            cancellationToken));
    }
}
