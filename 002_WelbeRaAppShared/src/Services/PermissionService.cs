using WelbeRa.Sdk;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Service for caching and verifying permissions, with specific checks for the pages and actions that need them.
/// </summary>
public class PermissionService
{
    private readonly IApiClient _apiClient;
    private HashSet<string> _cachedPermissions = new();
    private bool _isLoaded;

    public event Action? OnPermissionsChanged;

    public PermissionService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    /// <summary>
    /// Loads user permissions from the API. Called after login.
    /// </summary>
    public async Task<bool> LoadPermissionsAsync()
    {
        try
        {
            var permissions = await _apiClient.GetAsync<List<string>>("api/identity/permissions/current-user");
            if (permissions != null)
            {
                // The set is replaced rather than changed in place, so an enumeration already
                // running on the old set is not broken by a reload. Lookups ignore case, so
                // "pos.orders.view" matches "POS.Orders.View".
                _cachedPermissions = new HashSet<string>(permissions, StringComparer.OrdinalIgnoreCase);
                _isLoaded = true;
                // Raised only after the new set and the loaded flag are in place, so handlers that
                // query this service see the new state.
                OnPermissionsChanged?.Invoke();
                return true;
            }
            // A null body leaves the earlier permissions and loaded flag as they were; no change
            // event is raised.
            return false;
        }
        catch (Exception)
        {
            // Any failure, including cancellation or a network error, returns false and keeps the
            // earlier permissions, so callers see no exception.
            return false;
        }
    }

    /// <summary>
    /// Sets permissions directly (useful when received from login response).
    /// </summary>
    public void SetPermissions(IEnumerable<string> permissions)
    {
        // A null sequence throws here, before any state changes. Duplicates, including ones that
        // differ only by case, fold into one entry.
        _cachedPermissions = new HashSet<string>(permissions, StringComparer.OrdinalIgnoreCase);
        _isLoaded = true;
        OnPermissionsChanged?.Invoke();
    }

    /// <summary>
    /// Checks if the user has a specific permission.
    /// </summary>
    public bool HasPermission(string permission)
    {
        if (string.IsNullOrEmpty(permission))
            return false;
        // Before any load the set is empty, so every check returns false until permissions arrive.
        return _cachedPermissions.Contains(permission);
    }

    /// <summary>
    /// Checks if the user has any of the specified permissions.
    /// </summary>
    public bool HasAnyPermission(params string[] permissions)
    {
        // An empty request returns false here, though All over an empty array would give true;
        // both helpers deny when nothing is asked.
        if (permissions == null || permissions.Length == 0)
            return false;
        // A null entry in the array counts as not held and does not throw.
        return permissions.Any(p => _cachedPermissions.Contains(p));
    }

    /// <summary>
    /// Checks if the user has all of the specified permissions.
    /// </summary>
    public bool HasAllPermissions(params string[] permissions)
    {
        if (permissions == null || permissions.Length == 0)
            return false;
        return permissions.All(p => _cachedPermissions.Contains(p));
    }

    /// <summary>
    /// Returns all cached permissions.
    /// </summary>
    public IReadOnlyCollection<string> GetPermissions() => _cachedPermissions.ToList().AsReadOnly();

    /// <summary>
    /// Gets whether permissions have been loaded.
    /// </summary>
    public bool IsLoaded => _isLoaded;

    /// <summary>
    /// Clears cached permissions (called on logout).
    /// </summary>
    public void ClearPermissions()
    {
        // This clears in place rather than replacing, so any set passed out earlier would also be
        // emptied; GetPermissions hands out a copy, not this set.
        _cachedPermissions.Clear();
        _isLoaded = false;
        // Subscribers get one event for logout, the same as for a load, and must read IsLoaded to
        // tell the two apart.
        OnPermissionsChanged?.Invoke();
    }

    #region Dashboard Permissions

    /// <summary>
    /// Checks if user can view dashboard.
    /// </summary>
    public bool CanViewDashboard => HasPermission("Dashboard.View");

    /// <summary>
    /// Checks if user can view sales metrics on dashboard.
    /// </summary>
    public bool CanViewSalesMetrics => HasPermission("Dashboard.ViewSalesMetrics");

    /// <summary>
    /// Checks if user can view inventory metrics on dashboard.
    /// </summary>
    public bool CanViewInventoryMetrics => HasPermission("Dashboard.ViewInventoryMetrics");

    #endregion

    #region POS Permissions

    /// <summary>
    /// Checks if user can view tables.
    /// </summary>
    public bool CanViewTables => HasPermission("POS.Tables.View");

    /// <summary>
    /// Checks if user can manage table status.
    /// </summary>
    public bool CanManageTables => HasPermission("POS.Tables.ManageStatus");

    /// <summary>
    /// Checks if user can view orders.
    /// </summary>
    public bool CanViewOrders => HasPermission("POS.Orders.View");

    /// <summary>
    /// Checks if user can create orders.
    /// </summary>
    public bool CanCreateOrders => HasPermission("POS.Orders.Create");

    /// <summary>
    /// Checks if user can edit orders.
    /// </summary>
    public bool CanEditOrders => HasPermission("POS.Orders.Edit");

    /// <summary>
    /// Checks if user can view menu items.
    /// </summary>
    public bool CanViewMenu => HasPermission("POS.MenuItems.View");

    /// <summary>
    /// Checks if user can manage menu items.
    /// </summary>
    public bool CanManageMenu => HasPermission("POS.MenuItems.Create");

    /// <summary>
    /// Checks if user can view kitchen tickets.
    /// </summary>
    public bool CanViewKitchen => HasPermission("POS.Kitchen.ViewTickets");

    /// <summary>
    /// Checks if user can view deliveries.
    /// </summary>
    public bool CanViewDeliveries => HasPermission("POS.Deliveries.View");

    /// <summary>
    /// Checks if user can manage deliveries.
    /// </summary>
    public bool CanManageDeliveries => HasPermission("POS.Deliveries.Assign");

    /// <summary>
    /// Checks if user can view online orders.
    /// </summary>
    public bool CanViewOnlineOrders => HasPermission("POS.OnlineOrders.View");

    /// <summary>
    /// Checks if user can process payments.
    /// </summary>
    public bool CanProcessPayments => HasPermission("POS.Sales.Create");

    /// <summary>
    /// Checks if user can view customers.
    /// </summary>
    public bool CanViewCustomers => HasPermission("POS.Customers.View");

    /// <summary>
    /// Checks if user can create/manage customers.
    /// </summary>
    public bool CanManageCustomers => HasPermission("POS.Customers.Create");

    /// <summary>
    /// Checks if user can view meal plans.
    /// </summary>
    public bool CanViewMealPlans => HasPermission("CRM.MealPlans.ViewSubscriptions");

    /// <summary>
    /// Checks if user can sell meal plans.
    /// </summary>
    public bool CanSellMealPlans => HasPermission("CRM.MealPlans.Sell");

    /// <summary>
    /// Checks if user can mark meals as served.
    /// </summary>
    public bool CanServeMeals => HasPermission("CRM.MealPlans.ServeMeals");

    #endregion

    #region Cash Drawer Permissions

    /// <summary>
    /// Checks if user can view cash drawer page.
    /// </summary>
    public bool CanManageCashDrawer => HasPermission("POS.CashDrawers.View");

    /// <summary>
    /// Checks if user can open cash drawer session.
    /// </summary>
    public bool CanOpenCashDrawer => HasPermission("POS.CashDrawers.Open");

    /// <summary>
    /// Checks if user can close cash drawer session.
    /// </summary>
    public bool CanCloseCashDrawer => HasPermission("POS.CashDrawers.Close");

    #endregion

    #region Report Permissions

    /// <summary>
    /// Checks if user can view reports.
    /// </summary>
    public bool CanViewReports => HasPermission("POS.Reports.ViewSalesReport");

    /// <summary>
    /// Checks if user can view X-Report.
    /// </summary>
    public bool CanViewXReport => HasPermission("POS.Reports.ViewDailySummary");

    /// <summary>
    /// Checks if user can view Z-Report.
    /// </summary>
    public bool CanViewZReport => HasPermission("POS.Reports.ViewDailySummary");

    #endregion

    #region Manager Override & Void Permissions

    /// <summary>
    /// Checks if user can initiate void orders.
    /// </summary>
    public bool CanVoidOrders => HasAnyPermission("POS.Sales.Void", "POS.Orders.Cancel");

    /// <summary>
    /// Checks if user can approve void orders (manager level).
    /// </summary>
    public bool CanApproveVoid => HasPermission("POS.ManagerOverride.ApproveVoid");

    /// <summary>
    /// Checks if user can process refunds.
    /// </summary>
    public bool CanProcessRefunds => HasAnyPermission("POS.Sales.Refund", "POS.Refunds.Create", "POS.Refunds.QuickRefund");

    /// <summary>
    /// Checks if user can approve refunds (manager level).
    /// </summary>
    public bool CanApproveRefund => HasPermission("POS.ManagerOverride.ApproveRefund");

    /// <summary>
    /// Checks if user can cancel specific order items.
    /// </summary>
    public bool CanCancelOrderItems => HasAnyPermission("POS.Orders.Cancel", "POS.Orders.Edit");

    /// <summary>
    /// Checks if user can approve order cancellation (manager level).
    /// </summary>
    public bool CanApproveOrderCancel => HasPermission("POS.ManagerOverride.ApproveVoid");

    /// <summary>
    /// Permission set required to approve a void-order / manager-override PIN.
    /// Any one of these grants void / cancel-item approval.
    /// </summary>
    public static readonly IReadOnlyCollection<string> VoidOrderApprovers = new[]
    {
        "POS.ManagerOverride.ApproveVoid",
        "POS.Sales.Void",
        "POS.Orders.Cancel",
    };

    /// <summary>
    /// Permission set required to approve an order-item / order cancellation
    /// manager-override PIN.
    /// </summary>
    public static readonly IReadOnlyCollection<string> CancelItemApprovers = new[]
    {
        "POS.ManagerOverride.ApproveVoid",
        "POS.Orders.Cancel",
        "POS.Orders.Edit",
    };

    #endregion

    #region Inventory Permissions

    /// <summary>
    /// Checks if user can view inventory/stock levels.
    /// </summary>
    public bool CanViewInventory => HasAnyPermission("Inventory.Products.View", "Inventory.Stock.View");

    #endregion

    #region Sales Coordinator Permission Helpers

    /// <summary>Returns true if the user can access any POS feature — used on the home screen.</summary>
    public bool HasAnyPosAccess =>
        HasAnyPermission(
            "POS.Tables.View", "POS.Orders.View", "POS.Orders.Create", "POS.MenuItems.View",
            "POS.Kitchen.ViewTickets", "POS.Deliveries.View", "POS.Sales.Create", "POS.Sales.View",
            "POS.CashDrawers.View");

    /// <summary>Returns true if the user can open or close a shift.</summary>
    public bool CanManageShifts =>
        HasAnyPermission("POS.Shifts.View", "POS.Shifts.Create");

    /// <summary>Returns true if the user can view driver settlement data.</summary>
    public bool CanManageDriverSettlement =>
        HasAnyPermission("POS.Deliveries.View", "POS.DeliveryDrivers.View");

    #endregion
}
