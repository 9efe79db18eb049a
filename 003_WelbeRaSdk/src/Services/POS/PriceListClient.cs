/*
 * Manages price lists and the prices of each list under api/pos/price-lists. It lists, creates,
 * updates and deletes lists, and reads or replaces the price set of one list. Each call is a
 * delegate given to the inherited ExecuteApiCall, and ids always travel as path segments.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.PriceLists;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Price List client implementation
/// </summary>
public class PriceListClient : BaseSdkClient, IPriceListClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/price-lists";

    public PriceListClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<PriceListDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<List<PriceListDto>>(BaseUrl, cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Prices are a sub-resource of a list, so the same {id}/prices path is read here and written
    /// with PUT by SetPricesAsync.
    /// </summary>
    public Task<Result<PriceListPricesDto>> GetPricesAsync(Guid priceListId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<PriceListPricesDto>($"{BaseUrl}/{priceListId}/prices", cancellationToken: cancellationToken));
    }

    public Task<Result<PriceListDto>> CreateAsync(CreatePriceListRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreatePriceListRequest, PriceListDto>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// The id only sets the path; the request body is sent without being matched against it.
    /// </summary>
    public Task<Result<PriceListDto>> UpdateAsync(Guid id, UpdatePriceListRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdatePriceListRequest, PriceListDto>($"{BaseUrl}/{id}", request, cancellationToken));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The response body is ignored. Reaching the next line means the delete call completed
            // without throwing, and only then is true returned.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/{id}", cancellationToken);
            return true;
        });
    }

    public Task<Result<bool>> SetPricesAsync(Guid priceListId, SetPriceListPricesRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PutAsync<SetPriceListPricesRequest, bool>($"{BaseUrl}/{priceListId}/prices", request, cancellationToken));
    }
}
