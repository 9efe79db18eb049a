/*
 * Guards and drives the new-order page: on load it asks the POS setup service for readiness and
 * redirects to setup when not ready or when business days are stale; choosing an order type resets
 * the cascaded cart and routes to that type's next page.
 */
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Components;
using MudBlazor;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Setup;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(MainLayout))]
[Route("/new-order")]
public partial class NewOrder
{
    [Inject] private PermissionService PermissionService { get; set; } = default!;
    [Inject] private PosSetupService PosSetupService { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    /// <summary>
    /// Bound from the "startup" query string, false when absent, and passed to the setup status
    /// check.
    /// </summary>
    [SupplyParameterFromQuery(Name = "startup")] public bool Startup { get; set; }

    [CascadingParameter] public CartState? CartState { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var setupStatus = await PosSetupService.GetSetupStatusAsync(Startup);
        if (!setupStatus.IsReady)
        {
            // Falls back to operational setup when no redirect URL is given.
            Navigation.NavigateTo(setupStatus.RedirectUrl ?? "/pos/operational-setup", forceLoad: false);
            return;
        }

        // A ready setup still redirects while stale business days remain.
        if (setupStatus.BusinessDay.HasStaleDays)
        {
            Navigation.NavigateTo("/pos/operational-setup", forceLoad: false);
        }
    }

    private void SelectOrderType(OrderType orderType)
    {
        // Clear any existing cart and set new order type
        CartState?.Clear();
        // If no cart is cascaded, both calls are skipped but navigation still happens.
        CartState?.SetOrderType(orderType);

        // Navigate based on order type
        switch (orderType)
        {
            case OrderType.DineIn:
                Navigation.NavigateTo("/tables", forceLoad: false);
                break;
            case OrderType.TakeAway:
                Navigation.NavigateTo("/menu", forceLoad: false);
                break;
            case OrderType.Delivery:
                Navigation.NavigateTo("/select-customer", forceLoad: false);
                break;
            // Unlisted order types go to the menu, like TakeAway.
            default:
                Navigation.NavigateTo("/menu", forceLoad: false);
                break;
        }
    }
}
