/*
 * Signs a user in and hands the new session to the post-sign-in checks. On load, a stored branch
 * configuration switches the form to user name and PIN. A PIN sign-in falls back to the offline
 * profiles when the API is unreachable, or when the online call reports the server unreachable.
 * Each successful path ends in the static ContinueAsync, which the start page and terminal setup
 * also call, so the steps after sign-in live in one place.
 */
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Sign-in: email, password and tenant, or user name and PIN on a terminal set up for a branch.
/// While the API cannot be reached, the PIN is checked against the offline sign-in profiles.
/// </summary>
[Layout(typeof(LoginLayout))]
public partial class Login
{
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] PosConfigurationService PosConfig { get; set; } = default!;
    [Inject] PostAuthenticationService PostAuth { get; set; } = default!;
    [Inject] ConnectivityService Connectivity { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;

    (Guid BranchId, string BranchName)? branch;
    bool usePin;
    bool busy;
    string username = string.Empty, pin = string.Empty;
    string email = string.Empty, password = string.Empty, tenantId = string.Empty;
    string? errorMessage;

    protected override async Task OnInitializedAsync()
    {
        branch = await PosConfig.GetBranchConfigAsync();
        // A configured branch means this terminal is set up for PIN sign-in; without one the
        // email, password and tenant form is used.
        usePin = branch != null;
    }

    async Task SignInAsync()
    {
        busy = true;
        errorMessage = null;
        try
        {
            // The offline fallback is only for PIN sign-in, which needs the branch id from the
            // stored configuration; email sign-in always goes to the API.
            if (usePin && !Connectivity.IsApiReachable)
            {
                await SignInOfflineAsync();
                return;
            }

            var result = usePin
                ? await AuthService.LoginWithPinAsync(username, pin, branch!.Value.BranchId)
                : await AuthService.LoginAsync(email, password, tenantId);
            // A PIN attempt that failed because the server could not be reached refreshes the
            // connectivity state before retrying against the offline profiles.
            if (usePin && ServerUnreachable.Is(result))
            {
                await Connectivity.CheckNowAsync();
                await SignInOfflineAsync();
            }
            else if (!result.IsSuccess)
                errorMessage = result.Errors.FirstOrDefault() ?? "Sign-in failed";
            else
                await ContinueAsync(AuthService, PostAuth, Navigation, message => errorMessage = message);
        }
        finally
        {
            // Cleared in finally so the form is usable again even when a call throws.
            busy = false;
        }
    }

    async Task SignInOfflineAsync()
    {
        var result = await AuthService.SignInOfflineAsync(username, pin, branch!.Value.BranchId);
        errorMessage = result.Status switch
        {
            OfflineSignInStore.Status.SignedIn => null,
            OfflineSignInStore.Status.WrongPin => $"Wrong PIN. {result.AttemptsLeft} attempt(s) left.",
            OfflineSignInStore.Status.Locked => "This profile is locked on this terminal. Sign in online to unlock it.",
            OfflineSignInStore.Status.Expired => "The offline sign-in of this user has expired. Sign in online first.",
            _ => "Offline sign-in is not available for this user on this terminal.",
        };
        // Only SignedIn maps to a null message, so only a passed offline check continues.
        if (errorMessage is null)
            await ContinueAsync(AuthService, PostAuth, Navigation, message => errorMessage = message);
    }

    /// <summary>
    /// Runs the post-sign-in checks and goes where they lead; a refusal signs the user out again.
    /// </summary>
    internal static async Task ContinueAsync(AuthService auth, PostAuthenticationService postAuth,
        NavigationManager navigation, Action<string?> showError)
    {
        var next = await postAuth.ProcessAsync();
        // After a refusal the user is signed out and the error shown, but a NavigateTo returned
        // with it is still followed below.
        if (next.ShouldLogout)
        {
            await auth.LogoutAsync();
            showError(next.ErrorMessage);
        }
        // The suffix check skips navigating to the page already shown, e.g. a target of /login
        // while the current URI ends in /login.
        if (next.NavigateTo != null && !navigation.Uri.EndsWith(next.NavigateTo))
            navigation.NavigateTo(next.NavigateTo);
    }
}
