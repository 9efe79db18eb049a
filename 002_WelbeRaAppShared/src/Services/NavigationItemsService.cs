using MudBlazor;
using WelbeRa.App.Shared.Models;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// The app's navigation entries for the sidebar and the more-menu. Hrefs are relative (no leading
/// slash) so they compare with <c>NavigationManager.ToBaseRelativePath</c>; an item with a
/// RequiredPermission is listed only while <see cref="PermissionService"/> grants it.
/// </summary>
public class NavigationItemsService
{
    private static readonly NavigationItem[] MainItems =
    [
        new() { Title = "New Order", Icon = Icons.Material.Filled.AddShoppingCart, Href = "new-order", RequiredPermission = "POS.Orders.Create" },
        new() { Title = "Cash Drawer", Icon = Icons.Material.Filled.PointOfSale, Href = "cashier", RequiredPermission = "POS.CashDrawers.View" },
        new() { Title = "Delivery", Icon = Icons.Material.Filled.DeliveryDining, Href = "delivery", RequiredPermission = "POS.Deliveries.View" },
        new() { Title = "Clock In/Out", Icon = Icons.Material.Filled.Schedule, Href = "shift/clock" },
        new() { Title = "Shifts", Icon = Icons.Material.Filled.WorkHistory, Href = "shifts", RequiredPermission = "POS.Shifts.View" },
        new() { Title = "Expenses", Icon = Icons.Material.Filled.Payments, Href = "expenses" },
        new() { Title = "Employee Performance", Icon = Icons.Material.Filled.Assessment, Href = "reports/employee-performance", RequiredPermission = "POS.Reports.ViewSalesReport" },
        NavigationItem.Divider(),
        new() { Title = "Pending Review", Icon = Icons.Material.Filled.RateReview, Href = "pos/pending-review" },
        new() { Title = "Unsynced Work", Icon = Icons.Material.Filled.CloudUpload, Href = "unsynced" },
        new() { Title = "Kitchen Settings", Icon = Icons.Material.Filled.Kitchen, Href = "kitchen-settings", RequiredPermission = "POS.Kitchen.ViewTickets" },
        new() { Title = "Branches", Icon = Icons.Material.Filled.Business, Href = "branches" },
    ];

    private static readonly NavigationItem[] FooterItems =
    [
        new() { Title = "Settings", Icon = Icons.Material.Filled.Settings, Href = "settings" },
        new() { Title = "Logout", Icon = Icons.Material.Filled.Logout, IsLogout = true },
    ];

    private readonly PermissionService _permissions;

    public NavigationItemsService(PermissionService permissions)
    {
        _permissions = permissions;
    }

    /// <summary>The sidebar's main entries.</summary>
    public IReadOnlyList<NavigationItem> GetMainNavigationItems() => Visible(MainItems);

    /// <summary>The sidebar's footer entries: settings and logout.</summary>
    public IReadOnlyList<NavigationItem> GetFooterNavigationItems() => Visible(FooterItems);

    /// <summary>Every entry for the more-menu: the main ones, a divider, then the footer ones.</summary>
    public IReadOnlyList<NavigationItem> GetNavigationItems() =>
        [.. GetMainNavigationItems(), NavigationItem.Divider(), .. GetFooterNavigationItems()];

    private List<NavigationItem> Visible(IEnumerable<NavigationItem> items) =>
        items.Where(i => i.RequiredPermission is null || _permissions.HasPermission(i.RequiredPermission)).ToList();
}
