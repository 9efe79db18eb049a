/*
 * Page at /settings/tax, rendered inside MainLayout, whose back action returns to /settings.
 */
using Microsoft.AspNetCore.Components;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(Components.MainLayout))]
[Route("/settings/tax")]
public partial class TaxSettings : ComponentBase
{
    /// <summary>
    /// Filled in by component injection; default! only silences the nullable warning.
    /// </summary>
    [Inject]
    private NavigationManager Navigation { get; set; } = default!;

    private void GoBack()
    {
        Navigation.NavigateTo("/settings");
    }
}
