/*
 * Declares price list management: listing all lists, creating one, updating or deleting one by id,
 * and reading or setting the prices of one list. Prices are handled apart from the list itself,
 * read through GetPricesAsync and written through SetPricesAsync.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.PriceLists;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPriceListClient
{
    Task<Result<List<PriceListDto>>> GetAllAsync(CancellationToken cancellationToken = default);
    Task<Result<PriceListPricesDto>> GetPricesAsync(Guid priceListId, CancellationToken cancellationToken = default);
    Task<Result<PriceListDto>> CreateAsync(CreatePriceListRequest request, CancellationToken cancellationToken = default);
    Task<Result<PriceListDto>> UpdateAsync(Guid id, UpdatePriceListRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes the list id separately from the request carrying the prices, and reports a boolean
    /// inside its Result.
    /// </summary>
    Task<Result<bool>> SetPricesAsync(Guid priceListId, SetPriceListPricesRequest request, CancellationToken cancellationToken = default);
}
