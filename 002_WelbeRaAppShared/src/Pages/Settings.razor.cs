/*
 * Code-behind for the settings page, which manages view-mode preference, branch change, logout and
 * manual menu refresh. On start it loads the saved view mode, then reads the branch configuration
 * for display. Changing branch goes through a manager PIN dialog. Only a valid PIN clears the POS
 * configuration, stops kitchen auto-printing, logs out and reloads into setup. The menu refresh
 * shares the isRefreshingMenu flag with the rendered page, calling StateHasChanged around the work
 * so the busy state shows.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages
{
    public partial class Settings
    {
        private bool showManagerPinDialog;
        private string? currentBranchName;
        private Guid? currentBranchId;
        /// <summary>
        /// Seeded from the stored preference during initialization and rewritten on every toggle.
        /// </summary>
        private ViewMode currentViewMode;
        private bool isRefreshingMenu; // guards against double-click triggering concurrent refreshes

        [Inject]
        private IAppUpdateService UpdateService { get; set; } = null!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private MenuCacheService MenuCache { get; set; } = null!;

        [Inject]
        private ViewPreferencesService ViewPreferences { get; set; } = null!;

        [Inject]
        private PosConfigurationService PosConfig { get; set; } = null!;

        [Inject]
        private ThemeService ThemeService { get; set; } = null!;

        [Inject]
        private AuthService AuthService { get; set; } = null!;

        [Inject]
        private NavigationManager Navigation { get; set; } = null!;

        [Inject]
        private WelbeRa.App.Shared.Services.Printing.IKitchenAutoPrintService AutoPrint { get; set; } = null!;

        private bool isDarkMode => ThemeService.IsDarkMode;

        protected override async Task OnInitializedAsync()
        {
            // Awaited before reading SettingsViewMode so the value comes from the initialized
            // service.
            await ViewPreferences.InitializeAsync();
            currentViewMode = ViewPreferences.SettingsViewMode;

            await LoadCurrentBranchAsync();
        }

        private async Task OnViewModeToggled(bool toggled)
        {
            // A toggle value of true selects List and false selects Grid, and the choice is
            // persisted at once.
            currentViewMode = toggled ? ViewMode.List : ViewMode.Grid;
            await ViewPreferences.SetSettingsViewModeAsync(currentViewMode);
        }

        private async Task LoadCurrentBranchAsync()
        {
            // The branch may not be configured (null).
            var branchConfig = await PosConfig.GetBranchConfigAsync();
            // Without a configuration both branch fields keep their default null values.
            if (branchConfig.HasValue)
            {
                currentBranchId = branchConfig.Value.BranchId;
                currentBranchName = branchConfig.Value.BranchName;
            }
        }

        private void NavigateTo(string path)
        {
            Navigation.NavigateTo(path);
        }

        private void OpenChangeBranchDialog()
        {
            // Only opens the dialog; the branch is changed later, in OnManagerPinValidated, after
            // a valid PIN.
            showManagerPinDialog = true;
        }

        private async Task OnManagerPinValidated(ManagerPinDialog.ManagerPinResult result)
        {
            if (result.IsValid)
            {
                // Clear all POS configuration
                await PosConfig.ClearConfigAsync();
                
                // Logout to clear auth tokens; kitchen printing starts again for the branch chosen next
                await AutoPrint.StopAsync();
                // Printing is stopped before the session ends, the same order Logout uses.
                await AuthService.LogoutAsync();
                
                // Navigate to POS setup for fresh configuration
                Navigation.NavigateTo("/pos-setup", forceLoad: true);
            }
        }

        /// <summary>
        /// Cancelling leaves configuration and session untouched.
        /// </summary>
        private void OnManagerPinCancelled()
        {
        }

        private async Task Logout()
        {
            await AutoPrint.StopAsync();
            await AuthService.LogoutAsync();
            Navigation.NavigateTo("/login", forceLoad: true);
        }

        /// <summary>
        /// Forces a full menu refresh for all POS order types.
        /// Useful when the cached data is suspected to be stale (e.g. price not matching server).
        /// </summary>
        private async Task RefreshMenuCacheAsync()
        {
            // Guard: ignore a second tap while a refresh is already in-flight.
            if (isRefreshingMenu)
            {
                return;
            }

            // A null or non-GUID branch id shows the warning and returns before the busy flag is
            // set.
            if (!Guid.TryParse(AuthService.CurrentBranchId, out var branchId))
            {
                Snackbar.Add("No branch selected — cannot refresh menu.", Severity.Warning);
                return;
            }

            isRefreshingMenu = true;
            // Re-renders before the first await so the busy state appears while requests run.
            StateHasChanged();

            try
            {
                // Order types are refreshed one after another. If one throws, the loop stops, so
                // earlier types are already refreshed, later ones are skipped, and the error
                // snackbar is shown.
                foreach (var orderType in MenuCacheService.PosOrderTypes)
                {
                    // lastKnownVersion = null → forces a full fetch regardless of version.
                    await MenuCache.RefreshAsync(branchId, orderType, knownServerStamp: null);
                }

                Snackbar.Add("Menu refreshed from server.", Severity.Success);
            }
            catch (Exception ex)
            {
                Snackbar.Add($"Refresh failed: {ex.Message}", Severity.Error);
            }
            finally
            {
                // Runs on success and failure alike, so the refresh can be started again.
                isRefreshingMenu = false;
                StateHasChanged();
            }
        }
    }
}
