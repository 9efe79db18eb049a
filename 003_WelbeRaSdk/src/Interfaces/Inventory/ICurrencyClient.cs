using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Currencies;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for currency management operations.
/// </summary>
public interface ICurrencyClient : IEntityClient<CurrencyDto, CreateCurrencyRequest, UpdateCurrencyRequest>
{
    /// <summary>
    /// Gets a specific currency by code.
    /// </summary>
    new Task<Result<CurrencyDto>> GetByCodeAsync(
        string code,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the base currency for the system.
    /// </summary>
    Task<Result<CurrencyDto>> GetBaseCurrencyAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all active currencies.
    /// </summary>
    Task<Result<List<CurrencyDto>>> GetActiveCurrenciesAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets denominations (monetary units) for a currency by code.
    /// Returns typed CurrencyDenominationDto so consumers do not depend on Inventory types.
    /// </summary>
    Task<Result<List<CurrencyDenominationDto>>> GetDenominationsAsync(
        string currencyCode,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all currencies with pagination and filtering.
    /// </summary>
    Task<Result<PaginatedList<CurrencyDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        bool? isBaseCurrency = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
}
