/*
 * Declares the client contract for opening stock entries and their lines. Each call returns a
 * Result wrapping an entry DTO, a line DTO, a paged list or a bool, and takes an optional
 * cancellation token that defaults to none.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.OpeningStock;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IOpeningStockClient
{
    Task<Result<OpeningStockEntryDto>> CreateAsync(CreateOpeningStockEntryRequest request, CancellationToken cancellationToken = default);
    Task<Result<OpeningStockEntryDto>> UpdateAsync(Guid id, UpdateOpeningStockEntryRequest request, CancellationToken cancellationToken = default);
    Task<Result<OpeningStockEntryDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<PaginatedList<OpeningStockEntryDto>>> GetListAsync(OpeningStockEntryFilterRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Line calls are keyed by the parent entry id. Update and remove also take the line id, so a
    /// caller needs both ids from an earlier entry or line result.
    /// </summary>
    Task<Result<OpeningStockEntryLineDto>> AddLineAsync(Guid entryId, OpeningStockLineRequest request, CancellationToken cancellationToken = default);
    Task<Result<OpeningStockEntryLineDto>> UpdateLineAsync(Guid entryId, Guid lineId, UpdateOpeningStockLineRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> RemoveLineAsync(Guid entryId, Guid lineId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Post and cancel take only the entry id and return the whole entry DTO, whereas reverse also
    /// requires a request body.
    /// </summary>
    Task<Result<OpeningStockEntryDto>> PostAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<OpeningStockEntryDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<OpeningStockEntryDto>> ReverseAsync(Guid id, ReverseOpeningStockEntryRequest request, CancellationToken cancellationToken = default);
}
