using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Where the app opens: a stored session is restored and checked as after a sign-in; without
/// one the sign-in page follows.
/// </summary>
[Layout(typeof(LoginLayout))]
public partial class Index
{
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] PostAuthenticationService PostAuth { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        if (await AuthService.TryRestoreSessionAsync())
            await Login.ContinueAsync(AuthService, PostAuth, Navigation, _ => { });
        else
            Navigation.NavigateTo("/login");
    }
}
