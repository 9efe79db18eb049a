/*
 * Serves the inventory currency endpoints on top of EntityClient, which receives the same
 * currencies route for the calls it provides. The added lookups are by code, base currency, the
 * active list, denominations of one currency, and a filtered page. Each passes a delegate over the
 * injected IApiClient to the inherited ExecuteApiCall to get a Result. UpdateAsync overrides the
 * base version only to reject an id that differs from the request body before delegating to it.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Currencies;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.Inventory;

public class CurrencyClient : EntityClient<CurrencyDto, CreateCurrencyRequest, UpdateCurrencyRequest>, ICurrencyClient
{
    /// <summary>
    /// This is a second reference to the same client the base constructor receives, kept for the
    /// routes this class builds itself.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/currencies";

    /// <summary>
    /// The base constructor runs before the null check below, so a null client reaches EntityClient
    /// before this class rejects it.
    /// </summary>
    public CurrencyClient(IApiClient apiClient) : base(apiClient, "api/inventory/currencies")
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<CurrencyDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<CurrencyDto>($"api/inventory/currencies/by-code/{code}", cancellationToken: cancellationToken));
    }

    public Task<Result<CurrencyDto?>> GetBaseCurrencyAsync(CancellationToken cancellationToken = default)
    {
        // The type argument is CurrencyDto?, which allows a successful Result whose value is null.
        return ExecuteApiCall(() => _apiClient.GetAsync<CurrencyDto?>("api/inventory/currencies/base", cancellationToken: cancellationToken));
    }

    public Task<Result<List<CurrencyDto>>> GetActiveCurrenciesAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<CurrencyDto>>("api/inventory/currencies/active", cancellationToken: cancellationToken));
    }

    public Task<Result<List<CurrencyDenominationDto>>> GetDenominationsAsync(string currencyCode, CancellationToken cancellationToken = default)
    {
        // Denominations are addressed by the currency code placed straight after the currencies
        // route, not by a Guid.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<CurrencyDenominationDto>>($"api/inventory/currencies/{currencyCode}/denominations", cancellationToken: cancellationToken));
    }

    public Task<Result<PaginatedList<CurrencyDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        bool? isBaseCurrency = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // The defaults differ from CategoryClient: 20 items per page, an empty search term and
        // sorting by "name". tenantId joins the other filters in the anonymous query object.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            isBaseCurrency,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<CurrencyDto>>(BaseUrl, queryParams, cancellationToken));
    }

    public override async Task<Result<CurrencyDto>> UpdateAsync(Guid id, UpdateCurrencyRequest request, CancellationToken cancellationToken = default)
    {
        // Request.Id is compared as a value, not as text. On a mismatch a failure returns at once,
        // and neither base.UpdateAsync nor the PUT runs.
        if (id != request.Id)
        {
            return Result<CurrencyDto>.Failure("Currency ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }
}
