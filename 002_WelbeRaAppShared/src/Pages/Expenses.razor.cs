/*
 * Code-behind for a Blazor page that records cash leaving a till: staff petty cash advances,
 * direct expenses paid from a cash drawer, supplier payables, and settlement of open advances. On
 * initialization it reads the currency symbol, picks an open cash drawer, loads clock-in staff and
 * active suppliers in parallel, then calls LoadData to fetch categories, open advances, the day's
 * expenses and a summary. Each submit method validates its form and copies the page's selected ids
 * and drawer into the request. It then posts through the expense client and, on success, resets
 * that form and reloads through LoadData.
 */
namespace WelbeRa.App.Shared.Pages;

using WelbeRa.App.Shared.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Expenses;
using WelbeRa.Shared.Models.POS.UserPin;
using WelbeRa.Sdk.Interfaces.POS; using WelbeRa.Sdk.Interfaces.Inventory;

public partial class Expenses
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private CurrencyService CurrencyService { get; set; } = default!;

    [Inject]
    private AuthService AuthService { get; set; } = default!;

    [Inject]
    private ISupplierClient SupplierClient { get; set; } = default!;

    [Inject]
    private IUserPinClient UserPinClient { get; set; } = default!;

    [Inject]
    private IBusinessDayClient BusinessDayClient { get; set; } = default!;

    [Inject]
    private ICashDrawerClient CashDrawerClient { get; set; } = default!;

    [Inject]
    private IExpenseClient ExpenseClient { get; set; } = default!;

    /// <summary>
    /// Starts true so the page shows its loading state until the first LoadData finishes.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Shared by all four submit methods and cleared in each one's finally block, whether the call
    /// succeeded, returned an error or threw.
    /// </summary>
    private bool isSubmitting;
    private string? errorMessage;
    private string currencySymbol = "";
    /// <summary>
    /// Set only by LoadActiveCashDrawer and left null when no drawer is open; advances and direct
    /// expenses refuse to submit while it is null, but payables do not check it.
    /// </summary>
    private Guid? activeCashDrawerId;

    // Data
    private List<ExpenseCategoryDto> categories = new();
    /// <summary>
    /// Nullable because LoadData assigns the result Data as is, unlike categories, which falls back
    /// to an empty list.
    /// </summary>
    private List<PettyCashAdvanceDto>? openAdvances = new();
    private List<ClockInStaffDto> staffList = new();
    private List<WelbeRa.Shared.Models.Inventory.Suppliers.SupplierDto> supplierList = new();
    private List<ExpenseDto>? todaysExpenses = new();
    private ExpenseSummaryDto? summary;

    // Forms
    private CreateAdvanceRequest advanceForm = new();
    /// <summary>
    /// The selected ids are bound apart from the request objects and copied into them only after
    /// validation, just before sending.
    /// </summary>
    private Guid? selectedStaffId;

    private RecordDirectExpenseRequest directExpenseForm = new();
    private Guid? selectedSupplierId;
    /// <summary>
    /// selectedSupplierId serves the payable form and selectedDirectSupplierId the direct expense
    /// form, so the two forms keep separate supplier choices.
    /// </summary>
    private Guid? selectedDirectSupplierId;
    private Guid? selectedDirectCategory;

    private RecordSupplierPayableRequest payableForm = new();
    private Guid? selectedPayableCategory;

    private SettleAdvanceRequest settleForm = new();
    private Guid? selectedSettleCategory;
    private bool showSettleDialog;
    private PettyCashAdvanceDto? selectedAdvance;

    private DialogOptions settleDialogOptions = new()
    {
        MaxWidth = MaxWidth.Small,
        FullWidth = true
    };

    protected override async Task OnInitializedAsync()
    {
        var symbol = await CurrencyService.GetCurrencySymbolAsync();
        currencySymbol = symbol ?? "";
        await LoadActiveCashDrawer();
        // Staff and suppliers load concurrently, and each catches its own exceptions, so one
        // failing does not stop the other or the LoadData call.
        await Task.WhenAll(LoadStaff(), LoadSuppliers());
        await LoadData();
    }

    private async Task LoadStaff()
    {
        try
        {
            // If CurrentBranchId is not a valid Guid, no request is sent and staffList stays
            // empty.
            if (Guid.TryParse(AuthService.CurrentBranchId, out var branchId))
            {
                var result = await UserPinClient.GetClockInStaffAsync(branchId);
                if (result.IsSuccess && result.Data != null)
                    staffList = result.Data;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to load staff: {ex.Message}");
        }
    }

    private async Task LoadSuppliers()
    {
        try
        {
            // Only the items returned by this single call are used; inactive suppliers are dropped
            // and the rest are ordered by Name locally.
            var result = await SupplierClient.GetAllAsync(1, 100, "", "name", false);
            if (result.IsSuccess && result.Data?.Items != null)
            {
                supplierList = result.Data.Items
                    .Where(s => s.IsActive)
                    .OrderBy(s => s.Name)
                    .ToList();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to load suppliers: {ex.Message}");
        }
    }

    private async Task LoadActiveCashDrawer()
    {
        try
        {
            var result = await CashDrawerClient.GetOpenDrawersAsync();
            if (result.IsSuccess && result.Data?.Any() == true)
            {
                // When several drawers are open, the first one returned is used.
                var drawer = result.Data.First();
                activeCashDrawerId = drawer.Id;
            }
        }
        catch (Exception ex)
        {
            // A failure only sets errorMessage; initialization continues with activeCashDrawerId
            // still null.
            errorMessage = $"Failed to load cash drawer: {ex.Message}";
        }
    }

    private async Task LoadData()
    {
        isLoading = true;
        errorMessage = null;
        // Rendering here shows the loading state before the awaits below, which matters when
        // LoadData is called again after a submit.
        StateHasChanged();

        try
        {
            // Defaults to the local clock date and is replaced by the open business day's
            // BusinessDate at midnight when one exists, so an open business date earlier than the
            // clock date is used instead.
            var today = DateTime.Today;

            // Get the open business day date (if any)
            var branchId = Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId)
                ? (Guid?)parsedBranchId
                : null;

            // When the branch id does not parse, no business day is looked up and the expense and
            // summary requests receive a null branch.
            if (branchId.HasValue)
            {
                var businessDayResult = await BusinessDayClient.GetOpenBusinessDayAsync(branchId.Value);
                if (businessDayResult.IsSuccess && businessDayResult.Data != null)
                {
                    today = businessDayResult.Data.BusinessDate.ToDateTime(TimeOnly.MinValue);
                }
            }

            // All four requests start before any await, so they run concurrently; awaiting each
            // task again after WhenAll only reads the already completed results.
            var categoriesTask = ExpenseClient.GetCategoriesAsync();
            var advancesTask = ExpenseClient.GetOpenAdvancesAsync();
            var expensesTask = ExpenseClient.GetExpensesAsync(today, today, branchId);
            var summaryTask = ExpenseClient.GetSummaryAsync(today, branchId);

            // If any request throws, WhenAll throws before any result is assigned, so every list
            // keeps its previous contents and the catch sets errorMessage.
            await Task.WhenAll(categoriesTask, advancesTask, expensesTask, summaryTask);

            var categoriesResult = await categoriesTask;
            // A result with IsSuccess false leaves the previous value in place.
            if (categoriesResult.IsSuccess)
                categories = categoriesResult.Data ?? new();

            var advancesResult = await advancesTask;
            if (advancesResult.IsSuccess)
                openAdvances = advancesResult.Data;

            var expensesResult = await expensesTask;
            if (expensesResult.IsSuccess)
                todaysExpenses = expensesResult.Data;

            var summaryResult = await summaryTask;
            if (summaryResult.IsSuccess)
                summary = summaryResult.Data;
        }
        catch (Exception ex)
        {
            errorMessage = $"Error loading data: {ex.Message}";
        }
        finally
        {
            isLoading = false;
            StateHasChanged();
        }
    }

    private async Task SubmitAdvance()
    {
        if (activeCashDrawerId == null)
        {
            Snackbar.Add("No open cash drawer found. Please open a cash drawer first.", Severity.Error);
            return;
        }

        if (selectedStaffId == null)
        {
            Snackbar.Add("Please select a staff member.", Severity.Warning);
            return;
        }

        var selectedStaff = staffList.FirstOrDefault(s => s.UserId == selectedStaffId.Value);
        // The staff member must be found in staffList, AmountGiven must be above zero, and Purpose
        // must contain non-whitespace text.
        if (selectedStaff == null || advanceForm.AmountGiven <= 0 || string.IsNullOrWhiteSpace(advanceForm.Purpose))
        {
            Snackbar.Add("Please select a staff member and fill in all required fields.", Severity.Warning);
            return;
        }

        isSubmitting = true;
        try
        {
            // These fields are written onto the same advanceForm object, so a failed call keeps
            // the user's input for another try.
            advanceForm.CashDrawerId = activeCashDrawerId.Value;
            advanceForm.GivenToEmployeeId = selectedStaff.UserId;
            advanceForm.GivenToEmployeeName = selectedStaff.FullName;

            var result = await ExpenseClient.CreateAdvanceAsync(advanceForm);
            if (result.IsSuccess)
            {
                Snackbar.Add($"Cash advance of {currencySymbol}{advanceForm.AmountGiven:N3} given to {selectedStaff.FullName}", Severity.Success);
                // The form and staff selection are reset only on success.
                advanceForm = new();
                selectedStaffId = null;
                await LoadData();
            }
            else
            {
                // Shows the first server error, or a generic message when Errors is null or empty.
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to create advance", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Error: {ex.Message}", Severity.Error);
        }
        finally
        {
            isSubmitting = false;
        }
    }

    private async Task SubmitDirectExpense()
    {
        if (activeCashDrawerId == null)
        {
            Snackbar.Add("No open cash drawer found. Please open a cash drawer first.", Severity.Error);
            return;
        }

        // VendorName is optional for direct expenses, unlike payables.
        if (selectedDirectCategory == null || directExpenseForm.Amount <= 0 ||
            string.IsNullOrWhiteSpace(directExpenseForm.Description))
        {
            Snackbar.Add("Please fill in all required fields.", Severity.Warning);
            return;
        }

        // Set vendor name from selected supplier
        if (supplierList.Any() && selectedDirectSupplierId.HasValue)
        {
            var selectedSupplier = supplierList.FirstOrDefault(s => s.Id == selectedDirectSupplierId.Value);
            directExpenseForm.VendorName = selectedSupplier?.Name;
        }

        isSubmitting = true;
        try
        {
            directExpenseForm.ExpenseCategoryId = selectedDirectCategory.Value;
            directExpenseForm.CashDrawerId = activeCashDrawerId.Value;

            var result = await ExpenseClient.RecordDirectExpenseAsync(directExpenseForm);
            if (result.IsSuccess)
            {
                Snackbar.Add($"Expense of {currencySymbol}{directExpenseForm.Amount:N3} recorded", Severity.Success);
                directExpenseForm = new();
                selectedDirectCategory = null;
                selectedDirectSupplierId = null;
                await LoadData();
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to record expense", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Error: {ex.Message}", Severity.Error);
        }
        finally
        {
            isSubmitting = false;
        }
    }

    private async Task SubmitPayable()
    {
        // Set vendor name from selected supplier
        if (supplierList.Any() && selectedSupplierId.HasValue)
        {
            var selectedSupplier = supplierList.FirstOrDefault(s => s.Id == selectedSupplierId.Value);
            payableForm.VendorName = selectedSupplier?.Name ?? string.Empty;
        }

        if (selectedPayableCategory == null || payableForm.Amount <= 0 ||
            string.IsNullOrWhiteSpace(payableForm.Description) || string.IsNullOrWhiteSpace(payableForm.VendorName))
        {
            Snackbar.Add("Please fill in all required fields.", Severity.Warning);
            return;
        }

        isSubmitting = true;
        try
        {
            payableForm.ExpenseCategoryId = selectedPayableCategory.Value;

            // BranchId is set only when the id parses; otherwise the form's existing value is
            // sent.
            if (Guid.TryParse(AuthService.CurrentBranchId, out var g))
            {
                payableForm.BranchId = g;
            }

            var result = await ExpenseClient.RecordSupplierPayableAsync(payableForm);
            if (result.IsSuccess)
            {
                Snackbar.Add($"Payable of {currencySymbol}{payableForm.Amount:N3} to {payableForm.VendorName} recorded", Severity.Success);
                payableForm = new();
                selectedPayableCategory = null;
                selectedSupplierId = null;
                await LoadData();
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to record payable", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Error: {ex.Message}", Severity.Error);
        }
        finally
        {
            isSubmitting = false;
        }
    }

    private void OpenSettleDialog(PettyCashAdvanceDto advance)
    {
        selectedAdvance = advance;
        // Pre-filling AmountSpent with the full advance means that settling without editing
        // reports nothing returned.
        settleForm = new()
        {
            AmountSpent = advance.AmountGiven
        };
        selectedSettleCategory = null;
        showSettleDialog = true;
    }

    private async Task SubmitSettle()
    {
        // Nothing happens unless OpenSettleDialog has selected an advance.
        if (selectedAdvance == null) return;

        if (selectedSettleCategory == null || string.IsNullOrWhiteSpace(settleForm.Description))
        {
            Snackbar.Add("Please fill in category and description.", Severity.Warning);
            return;
        }

        isSubmitting = true;
        try
        {
            settleForm.ExpenseCategoryId = selectedSettleCategory.Value;

            var result = await ExpenseClient.SettleAdvanceAsync(selectedAdvance.Id, settleForm);
            if (result.IsSuccess)
            {
                // The change is computed locally from the amounts on the page: given 10.000 and
                // spent 7.500 shows 2.500 returned; when spent is equal to or more than given,
                // only the amount spent is shown. N3 prints three decimals.
                var change = selectedAdvance.AmountGiven - settleForm.AmountSpent;
                var message = change > 0
                    ? $"Advance settled. Spent: {currencySymbol}{settleForm.AmountSpent:N3}, Returned: {currencySymbol}{change:N3}"
                    : $"Advance settled. Spent: {currencySymbol}{settleForm.AmountSpent:N3}";

                Snackbar.Add(message, Severity.Success);
                // On failure the dialog stays open with its input; settleForm is not cleared here
                // because OpenSettleDialog builds a new one each time.
                showSettleDialog = false;
                selectedSettleCategory = null;
                await LoadData();
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to settle advance", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Error: {ex.Message}", Severity.Error);
        }
        finally
        {
            isSubmitting = false;
        }
    }
}
