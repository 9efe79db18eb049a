/*
 * Lets a signed-in user choose which of their active branches this terminal serves. Loading
 * fetches the user's active branches and the tenant's base currency, and shows the first failure
 * or a message for an empty list. Saving stores the branch and currency on the terminal, makes the
 * branch current in the session, and runs the shared post-sign-in continuation from Login.
 */
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common.UserBranches;
using WelbeRa.Shared.Models.Inventory.Currencies;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Binds this terminal to one of the signed-in user's active branches, with the tenant's base
/// currency, then carries on as after a sign-in.
/// </summary>
[Layout(typeof(LoginLayout))]
public partial class PosSetup
{
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] PosConfigurationService PosConfig { get; set; } = default!;
    [Inject] PostAuthenticationService PostAuth { get; set; } = default!;
    [Inject] IUserBranchClient UserBranchClient { get; set; } = default!;
    [Inject] ICurrencyClient CurrencyClient { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;

    List<BranchSelectionDto> branches = new();
    BranchSelectionDto? selected;
    CurrencyDto? currency;
    bool isLoading = true;
    bool busy;
    string? errorMessage;

    protected override async Task OnInitializedAsync()
    {
        // Without a signed-in user whose id parses, the page goes back to sign-in.
        if (!AuthService.IsAuthenticated || !Guid.TryParse(AuthService.UserId, out var userId))
        {
            Navigation.NavigateTo("/login");
            return;
        }

        var branchResult = await UserBranchClient.GetActiveUserBranchesAsync(userId);
        var currencyResult = await CurrencyClient.GetBaseCurrencyAsync();
        branches = branchResult.Data ?? new();
        currency = currencyResult.Data;
        // Only one error is shown: the branch failure first, then the currency failure, then an
        // empty branch list.
        errorMessage = !branchResult.IsSuccess ? branchResult.Errors.FirstOrDefault()
            : !currencyResult.IsSuccess ? currencyResult.Errors.FirstOrDefault()
            : branches.Count == 0 ? "You have no active branch to set this terminal up for." : null;
        isLoading = false;
    }

    async Task SaveAsync()
    {
        busy = true;
        // Needs a selected branch and a loaded currency; both are dereferenced here.
        await PosConfig.SaveBranchConfigAsync(selected!.BranchId, selected.BranchName, currency!.Symbol, currency.Code);
        AuthService.SetBranch(selected.BranchId.ToString(), selected.BranchName);
        // Errors from the continuation, such as a refusal, are shown in errorMessage.
        await Login.ContinueAsync(AuthService, PostAuth, Navigation, message => errorMessage = message);
        busy = false;
    }
}
