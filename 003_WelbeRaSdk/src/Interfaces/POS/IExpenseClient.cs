/*
 * Declares the SDK calls for expenses: maintaining expense categories, opening and settling petty
 * cash advances, recording direct expenses and supplier payables, and reading expense lists and a
 * daily summary. Unlike the other clients here, the token parameter is named ct, which matters to
 * callers that pass it by name.
 */
using System;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Expenses;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IExpenseClient
{
    Task<Result<List<ExpenseCategoryDto>>> GetCategoriesAsync(bool includeInactive = false, CancellationToken ct = default);
    Task<Result<ExpenseCategoryDto>> CreateCategoryAsync(CreateExpenseCategoryRequest request, CancellationToken ct = default);
    Task<Result<ExpenseCategoryDto>> UpdateCategoryAsync(Guid id, UpdateExpenseCategoryRequest request, CancellationToken ct = default);

    Task<Result<PettyCashAdvanceDto>> CreateAdvanceAsync(CreateAdvanceRequest request, CancellationToken ct = default);
    Task<Result<PettyCashAdvanceDto>> SettleAdvanceAsync(Guid advanceId, SettleAdvanceRequest request, CancellationToken ct = default);
    Task<Result<List<PettyCashAdvanceDto>>> GetOpenAdvancesAsync(Guid? businessDayId = null, CancellationToken ct = default);

    Task<Result<ExpenseDto>> RecordDirectExpenseAsync(RecordDirectExpenseRequest request, CancellationToken ct = default);
    Task<Result<ExpenseDto>> RecordSupplierPayableAsync(RecordSupplierPayableRequest request, CancellationToken ct = default);
    /// <summary>
    /// fromDate and toDate are required. Branch, category, payment type and vendor name default to
    /// null, and paymentType is passed as a plain string rather than an enum.
    /// </summary>
    Task<Result<List<ExpenseDto>>> GetExpensesAsync(DateTime fromDate, DateTime toDate, Guid? branchId = null, Guid? categoryId = null, string? paymentType = null, string? vendorName = null, CancellationToken ct = default);

    Task<Result<ExpenseSummaryDto>> GetSummaryAsync(DateTime date, Guid? branchId = null, CancellationToken ct = default);
}
