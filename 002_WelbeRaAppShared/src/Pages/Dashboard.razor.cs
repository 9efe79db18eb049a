using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Where a signed-in user lands: the pages this user may open.
/// </summary>
[Layout(typeof(MainLayout))]
public partial class Dashboard
{
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] NavigationItemsService NavigationItems { get; set; } = default!;
}
