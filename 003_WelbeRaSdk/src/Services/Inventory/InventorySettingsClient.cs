/*
 * Reads and updates the inventory settings held by the server through the injected API client,
 * turning each response into a Result instead of throwing. The full settings object can be fetched
 * and replaced at the base route, while the stock-count, reservation, alert and returns sections
 * are only read, each from its own segment under that route. Every method catches ApiException and
 * passes its message into a failed Result; any other exception reaches the caller.
 */
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Settings;

namespace WelbeRa.Sdk.Services.Inventory;

public class InventorySettingsClient : IInventorySettingsClient
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative route shared by every call; the section getters append a segment, so
    /// GetAlertSettingsAsync requests api/inventory/settings/alerts.
    /// </summary>
    private const string BaseUrl = "api/inventory/settings";

    public InventorySettingsClient(IApiClient apiClient)
    {
        // Fails fast at construction so no method has to guard against a missing client.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<InventorySettingsDto>> GetAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            var settings = await _apiClient.GetAsync<InventorySettingsDto>(BaseUrl, cancellationToken: cancellationToken);
            return Result<InventorySettingsDto>.Success(settings);
        }
        catch (ApiNotFoundException)
        {
            // A not-found response is reported with a fixed message rather than the exception
            // text; this is the only method in this class that singles out that case.
            return Result<InventorySettingsDto>.Failure("Inventory settings not found");
        }
        catch (ApiException ex)
        {
            return Result<InventorySettingsDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<InventorySettingsDto>> UpdateAsync(
        UpdateInventorySettingsRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Sends the request as a PUT to the base route and returns the settings object from
            // the response, not the request the caller passed in.
            var settings = await _apiClient.PutAsync<UpdateInventorySettingsRequest, InventorySettingsDto>(
                BaseUrl, request, cancellationToken);
            return Result<InventorySettingsDto>.Success(settings);
        }
        catch (ApiException ex)
        {
            // Unlike GetAsync, a not-found response here gets no fixed message; the exception's
            // own text is used.
            return Result<InventorySettingsDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<StockCountSettingsDto>> GetStockCountSettingsAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            var settings = await _apiClient.GetAsync<StockCountSettingsDto>(
                $"{BaseUrl}/stock-count", cancellationToken: cancellationToken);
            return Result<StockCountSettingsDto>.Success(settings);
        }
        catch (ApiException ex)
        {
            return Result<StockCountSettingsDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<ReservationSettingsDto>> GetReservationSettingsAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            var settings = await _apiClient.GetAsync<ReservationSettingsDto>(
                $"{BaseUrl}/reservation", cancellationToken: cancellationToken);
            return Result<ReservationSettingsDto>.Success(settings);
        }
        catch (ApiException ex)
        {
            return Result<ReservationSettingsDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<AlertSettingsDto>> GetAlertSettingsAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            var settings = await _apiClient.GetAsync<AlertSettingsDto>(
                $"{BaseUrl}/alerts", cancellationToken: cancellationToken);
            return Result<AlertSettingsDto>.Success(settings);
        }
        catch (ApiException ex)
        {
            return Result<AlertSettingsDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<ReturnsSettingsDto>> GetReturnsSettingsAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            var settings = await _apiClient.GetAsync<ReturnsSettingsDto>(
                $"{BaseUrl}/returns", cancellationToken: cancellationToken);
            return Result<ReturnsSettingsDto>.Success(settings);
        }
        catch (ApiException ex)
        {
            return Result<ReturnsSettingsDto>.Failure(ex.Message);
        }
    }
}
