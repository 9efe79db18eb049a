/*
 * Sales entry calls that match IExpenseEntryClient's shape: a filtered list, then get, create and
 * update returning the entry DTO, and delete returning Result<bool>.
 */
using WelbeRa.Shared.Models.Books.Sales;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Sdk.Interfaces.Books;

public interface ISalesEntryClient
{
    Task<Result<List<SalesEntryDto>>> GetAllAsync(SalesEntryFilterRequest filter, CancellationToken ct = default);
    Task<Result<SalesEntryDto>> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task<Result<SalesEntryDto>> CreateAsync(CreateSalesEntryRequest request, CancellationToken ct = default);
    Task<Result<SalesEntryDto>> UpdateAsync(Guid id, UpdateSalesEntryRequest request, CancellationToken ct = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default);
}
