/*
 * Page logic that lists branches from the branch client and lets the user create, edit and delete
 * them through one shared form. LoadData fills allBranches on first load and again after each
 * successful save or delete, so the list is refreshed from the client after every change.
 * editingCode sets the form's mode: null sends the form as a new branch, and any other value sends
 * it as an update. Client failures are caught and shown as error snackbars, and a failed save
 * leaves the form open.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using WelbeRa.App.Shared.Pages.ModifierManagement.Dialogs;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models;

namespace WelbeRa.App.Shared.Pages;

public partial class BranchManagement : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IBranchClient DataService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    #region Data Fields

    private bool isLoading = true;
    private bool showForm = false;
    private bool saving = false;

    private List<Branch> allBranches = new();
    private Branch form = new();
    /// <summary>
    /// Code of the branch being edited, or null while adding; SaveBranch uses it to choose between
    /// add and update.
    /// </summary>
    private string? editingCode;

    #endregion

    #region Lifecycle

    protected override async Task OnInitializedAsync()
    {
        await LoadData();
    }

    #endregion

    #region Data Loading

    private async Task LoadData()
    {
        isLoading = true;
        try
        {
            allBranches = await DataService.GetBranchesAsync();
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Failed to load branches: {ex.Message}", Severity.Error);
        }
        finally
        {
            // Cleared in finally so a failed load still ends the loading state; on failure
            // allBranches keeps its previous contents.
            isLoading = false;
        }
    }

    #endregion

    #region CRUD Operations

    private void AddBranch()
    {
        editingCode = null;
        form = new Branch();
        showForm = true;
    }

    private void EditBranch(Branch branch)
    {
        editingCode = branch.Code;
        // Editing a copy keeps the listed branch unchanged until a save succeeds and the list is
        // reloaded.
        form = new Branch
        {
            Code = branch.Code,
            Name = branch.Name,
            Address = branch.Address,
            ManagerName = branch.ManagerName,
            IsDeliverySupported = branch.IsDeliverySupported,
            IsPickupSupported = branch.IsPickupSupported,
            IsActive = branch.IsActive
        };
        showForm = true;
    }

    private async Task SaveBranch()
    {
        // Auto-generate code for new branches
        if (editingCode == null && string.IsNullOrWhiteSpace(form.Code))
        {
            // Get highest existing branch number
            var maxCode = allBranches
                .Where(b => b.Code?.StartsWith("BR-") == true)
                .Select(b =>
                {
                    var parts = b.Code!.Split('-');
                    // "BR-007" yields 7, while "BR-" or "BR-X" yield 0; for "BR-12-A" only "12" is
                    // read.
                    return parts.Length > 1 && int.TryParse(parts[1], out var num) ? num : 0;
                })
                .DefaultIfEmpty(0)
                .Max();

            // With BR-001 and BR-007 present the max is 7, giving "BR-008"; with no BR- codes
            // DefaultIfEmpty gives 0 and "BR-001". D3 only pads, so 999 + 1 becomes "BR-1000".
            form.Code = $"BR-{(maxCode + 1):D3}";
        }

        // Runs after auto-generation, so a new branch usually fails here only for a blank name,
        // while an edit can also fail on a blank code.
        if (string.IsNullOrWhiteSpace(form.Code) || string.IsNullOrWhiteSpace(form.Name))
        {
            Snackbar.Add("Branch code and name are required", Severity.Warning);
            return;
        }

        saving = true;
        try
        {
            if (editingCode == null)
            {
                // Create new
                await DataService.AddBranchAsync(form);
                Snackbar.Add($"Branch '{form.Name}' created successfully", Severity.Success);
            }
            else
            {
                // Update existing
                await DataService.UpdateBranchAsync(form);
                Snackbar.Add($"Branch '{form.Name}' updated successfully", Severity.Success);
            }

            // The form closes only after the add or update call succeeds.
            showForm = false;
            await LoadData();
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Error saving branch: {ex.Message}", Severity.Error);
        }
        finally
        {
            saving = false;
        }
    }

    private async Task DeleteBranch(Branch branch)
    {
        var dialogParams = new DialogParameters
        {
            { "ContentText", $"Are you sure you want to delete branch '{branch.Name}'? This action cannot be undone." },
            { "ButtonText", "Delete" },
            { "Color", Color.Error }
        };

        var dialog = await DialogService.ShowAsync<ConfirmDeletionDialog>("Confirm Deletion", dialogParams);
        var result = await dialog.Result;

        // A null or canceled result leaves the branch and list untouched.
        if (result != null && !result.Canceled)
        {
            // As with saving, a failure here is reported in a snackbar.
            try
            {
                await DataService.DeleteBranchAsync(branch.Code!);
                Snackbar.Add($"Branch '{branch.Name}' deleted successfully", Severity.Success);
                await LoadData();
            }
            catch (Exception ex)
            {
                Snackbar.Add($"Error deleting branch: {ex.Message}", Severity.Error);
            }
        }
    }

    #endregion
}
