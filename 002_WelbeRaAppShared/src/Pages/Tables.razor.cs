using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Shared.Models.POS.Tables;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The branch's tables for a dine-in order: choosing one with the guest count puts both in the
/// cart and goes on to the menu. Offline the tables come from the device's stored copy.
/// </summary>
[Layout(typeof(MainLayout))]
public partial class Tables
{
    [Inject] private AuthService AuthService { get; set; } = default!;
    [Inject] private BranchDataCache BranchData { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    [CascadingParameter] public CartState? CartState { get; set; }

    private bool isLoading = true;
    private bool isLive = true;
    private string? errorMessage;
    private List<TableDto> tables = new();
    private int guestCount = 1;

    protected override async Task OnInitializedAsync()
    {
        guestCount = CartState?.GuestCount ?? 1;
        if (!Guid.TryParse(AuthService.CurrentBranchId, out var branchId))
        {
            errorMessage = "Choose this device's branch before taking orders.";
        }
        else if (await BranchData.GetTablesAsync(branchId) is { } stored)
        {
            tables = stored.Value;
            isLive = stored.IsLive;
        }
        else
        {
            errorMessage = "The tables could not be loaded, and none are stored on this device yet.";
        }
        isLoading = false;
    }

    private void ChooseTable(TableDto table)
    {
        CartState?.SetTable(table.Id, table.Name, Math.Max(1, guestCount));
        Navigation.NavigateTo("/menu");
    }

    private void GoBack() => Navigation.NavigateTo("/new-order");
}
