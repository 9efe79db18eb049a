/*
 * Screens a POS session can show and actions it can take. Both enums number implicitly from zero,
 * so member order fixes their values.
 */
namespace WelbeRa.Shared.Models.POS.Session;

public enum PosScreen
{
    RoleSelection,
    Cashier,
    ManagerDashboard,
    KitchenDisplay,
    DeliveryDashboard,
    OpenBusinessDay,
    OpenCashDrawer,
    Blocked,
    NoAccess
}

public enum PosAction
{
    OpenBusinessDay,
    CloseBusinessDay,
    OpenCashDrawer,
    CloseCashDrawer,
    StartSales,
    ViewKitchenTickets,
    ManageDeliveries,
    AccessManagerFunctions,
    SwitchRole
}
