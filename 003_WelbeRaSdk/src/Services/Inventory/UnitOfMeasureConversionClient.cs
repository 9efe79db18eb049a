/*
 * Adds unit-conversion endpoints on top of the generic EntityClient base: an update that returns a
 * flag, a filtered page of conversions, and a value conversion done by the server. Each method
 * builds a route under api/inventory/UnitOfMeasureConversions, calls the injected IApiClient, and
 * wraps the call in ExecuteApiCall to produce a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client for UnitOfMeasureConversion API endpoints
/// </summary>
public class UnitOfMeasureConversionClient : EntityClient<UnitOfMeasureConversionDto, CreateUnitOfMeasureConversionRequest, UpdateUnitOfMeasureConversionRequest>, IUnitOfMeasureConversionClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/UnitOfMeasureConversions";

    public UnitOfMeasureConversionClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        // Kept alongside the reference given to the base, for use by the routes defined in this
        // class.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Updates a UnitOfMeasureConversion
    /// </summary>
    async Task<Result<bool>> IUnitOfMeasureConversionClient.UpdateAsync(Guid id, UpdateUnitOfMeasureConversionRequest request, CancellationToken cancellationToken)
    {
        // Implemented explicitly, so this method is reachable only through an
        // IUnitOfMeasureConversionClient reference and not through a variable of the class type.
        // The PUT reply is discarded, and true is returned once the call completes.
        return await ExecuteApiCall(async () =>
        {
            await _apiClient.PutAsync<UpdateUnitOfMeasureConversionRequest, object>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);

            return true;
        });
    }
    public Task<Result<PaginatedList<UnitOfMeasureConversionDto>>> GetAllAsync(
        Guid? fromUnitId = null,
        Guid? toUnitId = null,
        int pageNumber = 1,
        int pageSize = 10,
        bool sortDescending = false,
        string tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // Both unit ids are optional filters and stay null when not given. With the defaults this
        // asks for the first page of 10 conversions in ascending order.
        var queryParams = new
        {
            fromUnitId = fromUnitId,
            toUnitId = toUnitId,
            pageNumber,
            pageSize,
            sortDescending,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<UnitOfMeasureConversionDto>>(
            BaseUrl,
            queryParams,
            cancellationToken));
    }

    /// <summary>
    /// Converts a value between units
    /// </summary>
    public Task<Result<decimal>> ConvertValueAsync(ConvertValueRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
        {
            // The conversion is computed by the server: the request is POSTed to /convert, and the
            // reply is read directly as a decimal.
            return _apiClient.PostAsync<ConvertValueRequest, decimal>(
                $"{BaseUrl}/convert",
                request,
                cancellationToken);
        });
    }
}
