/*
 * Expense entry calls follow the usual CRUD shape, but listing takes an ExpenseEntryFilterRequest
 * instead of returning everything.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Books.Expenses;

namespace WelbeRa.Sdk.Interfaces.Books;

public interface IExpenseEntryClient
{
    Task<Result<List<ExpenseEntryDto>>> GetAllAsync(ExpenseEntryFilterRequest filter, CancellationToken ct = default);
    Task<Result<ExpenseEntryDto>> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task<Result<ExpenseEntryDto>> CreateAsync(CreateExpenseEntryRequest request, CancellationToken ct = default);
    Task<Result<ExpenseEntryDto>> UpdateAsync(Guid id, UpdateExpenseEntryRequest request, CancellationToken ct = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default);
    /// <summary>
    /// Also lists payable staff as PayableStaffDto items, with no filter argument.
    /// </summary>
    Task<Result<List<PayableStaffDto>>> GetPayableStaffAsync(CancellationToken ct = default);
}
