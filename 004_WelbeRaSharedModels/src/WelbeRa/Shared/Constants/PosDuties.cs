/*
 * Defines the catalogue of branch duties. Each duty has a string constant, and the static All list
 * pairs that constant with a display name, a description, a ModuleCode, an integer and the
 * permission strings the duty carries. The list is a get-only static property, so it is built once
 * when the type is first used. A permission is not owned by one duty: POS.Orders.View, for
 * instance, sits under five entries, so editing one entry's array leaves that permission in the
 * others. Duty names start with "Pos." or "Delivery." and listed permissions with "POS.",
 * "Reports." or "TenantSettings.", so PlatformPermissions.IsPlatformScoped matches none of them.
 */
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// Names of the POS branch duties.
///
/// A tenant builds its branch roles from these duties; each duty bundles
/// the permissions it grants.
/// </summary>
public static class PosDuties
{
    #region Branch duties

    /// <summary>
    /// These are const fields, so their values are compiled into any assembly that uses them, and
    /// changing a value needs those assemblies rebuilt. TakeOrders covers order creation and
    /// editing, but POS.Sales.Create appears only under HandleCash. A role holding TakeOrders alone
    /// can build and hold an order but gets no sale-creating permission from the catalogue.
    /// </summary>
    public const string TakeOrders = "Pos.TakeOrders";
    /// <summary>
    /// The catalogue shows this duty as "Handle Payments", not as its constant name. It is the only
    /// duty granting the split-check permissions. It also shares POS.CashDrawers.View, Close and
    /// ViewTransactions with ReconcileDrawer.
    /// </summary>
    public const string HandleCash = "Pos.HandleCash";
    /// <summary>
    /// Void, refund and discount permissions live here, while approving a refund
    /// (POS.Refunds.Approve) belongs to ApproveExceptions. A role needs both duties to create and
    /// then approve its own refund.
    /// </summary>
    public const string CorrectSales = "Pos.CorrectSales";
    /// <summary>
    /// This is the only duty listing the ManagerOverride approval permissions and
    /// POS.Refunds.Approve, Reject, Process and Delete. POS.ManagerOverride.ViewOverrideLog also
    /// appears under ManageOverridePins, so issuing PINs and approving overrides can be given
    /// separately while both see the log.
    /// </summary>
    public const string ApproveExceptions = "Pos.ApproveExceptions";

    /// <summary>
    /// RunKitchen shares POS.Kitchen.ViewTickets with TakeOrders and POS.Kitchen.ViewStations with
    /// ManageKitchenStations. Only this duty carries the ticket-handling permissions such as
    /// BumpOrders and MarkReady.
    /// </summary>
    public const string RunKitchen = "Pos.RunKitchen";
    /// <summary>
    /// WaitTables and ManageTables both list POS.Tables.View and POS.TableSections.View. Only
    /// WaitTables carries table status and reservation permissions, while creating or deleting
    /// tables is left to ManageTables.
    /// </summary>
    public const string WaitTables = "Pos.WaitTables";
    /// <summary>
    /// TakePhoneOrders repeats part of TakeOrders but adds POS.Customers.Edit and ViewHistory. It
    /// leaves out holds, printing, modifiers and kitchen tickets, so the two duties are not
    /// interchangeable.
    /// </summary>
    public const string TakePhoneOrders = "Pos.TakePhoneOrders";
    /// <summary>
    /// The storefront order permissions (POS.OnlineOrders.*) appear only here. Configuring the
    /// storefront itself is the separate ManageStorefront duty.
    /// </summary>
    public const string HandleOnlineOrders = "Pos.HandleOnlineOrders";

    /// <summary>
    /// ManageShift and OpenCloseDay overlap on POS.Shifts.View, POS.Shifts.CloseOut and
    /// POS.BusinessDays.View. Only OpenCloseDay can open, close or approve a business day. Removing
    /// OpenCloseDay from a role built from both still leaves shift close-out through ManageShift.
    /// </summary>
    public const string ManageShift = "Pos.ManageShift";
    public const string OpenCloseDay = "Pos.OpenCloseDay";
    /// <summary>
    /// ReconcileDrawer draws from two other duties. It takes the drawer view, close and transaction
    /// permissions that HandleCash also has, and the CashDrop and CashPickup that ManageShift also
    /// has. It adds POS.Reports.ViewDailySummary, which ViewSalesReports lists too.
    /// </summary>
    public const string ReconcileDrawer = "Pos.ReconcileDrawer";
    /// <summary>
    /// Rostering (POS.Shifts.Create, Edit, Delete) and all tip-pool permissions are found only
    /// here. Closing out a shift belongs to ManageShift and OpenCloseDay instead.
    /// </summary>
    public const string SuperviseStaff = "Pos.SuperviseStaff";
    /// <summary>
    /// The permission array mixes two families: POS.Reports.* and POS.Sales/Refunds export
    /// permissions, plus the Reports.Sales.* set. Only this duty carries any Reports.Sales.*
    /// permission.
    /// </summary>
    public const string ViewSalesReports = "Pos.ViewSalesReports";

    /// <summary>
    /// The back-office duties continue the integer sequence at 40 rather than after 22. Their
    /// values run 40 to 51 with 44 unused, and the delivery duties use 60 to 62. ManageMenu holds
    /// View, Create, Edit and Delete for items, categories and modifiers, but none of the
    /// EditPricing permissions.
    /// </summary>
    public const string ManageMenu = "Pos.ManageMenu";
    /// <summary>
    /// Only this duty grants POS.MenuItems.EditPricing, POS.Modifiers.EditPricing and the
    /// PriceLists and SalesChannels permissions. It holds no permission to view menu items, so it
    /// is usually paired with ManageMenu or TakeOrders.
    /// </summary>
    public const string ManagePricing = "Pos.ManagePricing";
    public const string ManageRecipes = "Pos.ManageRecipes";
    /// <summary>
    /// The catalogue shows this duty as "Manage Floor Plan".
    /// </summary>
    public const string ManageTables = "Pos.ManageTables";
    public const string ManagePrinting = "Pos.ManagePrinting";
    /// <summary>
    /// POS.PaymentMethods.View is also under HandleCash, so cashiers can see tender types. Only
    /// this duty can create, edit, delete, activate or deactivate them.
    /// </summary>
    public const string ManagePaymentMethods = "Pos.ManagePaymentMethods";
    public const string ManageKitchenStations = "Pos.ManageKitchenStations";
    /// <summary>
    /// This is the only duty that grants POS.ManagerOverride.ManagePins.
    /// </summary>
    public const string ManageOverridePins = "Pos.ManageOverridePins";
    public const string ManageCustomers = "Pos.ManageCustomers";
    /// <summary>
    /// The two TenantSettings permissions are tenant-wide. POS.CashDrawers.Create appears only
    /// here, so HandleCash can open and close drawers but not set them up.
    /// </summary>
    public const string ManagePosSettings = "Pos.ManagePosSettings";
    /// <summary>
    /// ManageStorefront grants only the TenantSettings ordering-web view and edit permissions.
    /// Accepting or rejecting storefront orders is HandleOnlineOrders.
    /// </summary>
    public const string ManageStorefront = "Pos.ManageStorefront";

    /// <summary>
    /// The three delivery duties are the only catalogue entries using ModuleCode.DELIVERY, and
    /// their names start with "Delivery." instead of "Pos.". Their permission strings still start
    /// with "POS.", so a check on the name prefix and a check on the permission prefix give
    /// different groupings.
    /// </summary>
    public const string RunDeliveries = "Delivery.RunDeliveries";
    /// <summary>
    /// DriveDeliveries is a narrow subset of RunDeliveries plus POS.Orders.View. It has no Assign
    /// and no driver-management permissions, so a rider cannot dispatch.
    /// </summary>
    public const string DriveDeliveries = "Delivery.DriveDeliveries";
    /// <summary>
    /// The stored value is "Delivery.ManageConfig", not a string built from the constant's name, so
    /// anything matching duties by string must use this exact value. Only this duty grants create,
    /// edit and delete on zones and drivers, and POS.Deliveries.ManageThirdParty.
    /// </summary>
    public const string ManageDeliveryConfig = "Delivery.ManageConfig";

    #endregion

    #region Catalog

    /// <summary>The duties a tenant picks from when building branch roles.</summary>
    public static IReadOnlyList<DutyDefinition> All { get; } = new DutyDefinition[]
    {
        new(TakeOrders, "Take Orders",
            "Build and edit orders at the terminal. Does not include taking payment.",
            ModuleCode.POS, 10,
            new[]
            {
                "POS.Orders.View", "POS.Orders.Create", "POS.Orders.Edit", "POS.Orders.Hold",
                "POS.Orders.Resume", "POS.Orders.Print",
                "POS.Sales.View", "POS.MenuItems.View", "POS.MenuCategories.View",
                "POS.Modifiers.View", "POS.ModifierGroups.View",
                "POS.Customers.View", "POS.Customers.Create", "POS.Kitchen.ViewTickets",
            }),

        new(HandleCash, "Handle Payments",
            "Take payment for an order, operate the cash drawer, split checks. " +
            "Add a payment type here and every cash-handling role gets it.",
            ModuleCode.POS, 11,
            new[]
            {
                "POS.Sales.Create", "POS.Sales.View", "POS.Sales.ViewPricing",
                "POS.PaymentMethods.View", "POS.Orders.View", "POS.Orders.Print",
                "POS.CashDrawers.View", "POS.CashDrawers.Open", "POS.CashDrawers.Close",
                "POS.CashDrawers.ViewTransactions",
                "POS.SplitChecks.View", "POS.SplitChecks.Create", "POS.SplitChecks.Edit",
                "POS.SplitChecks.Delete", "POS.SplitChecks.Combine",
            }),

        new(CorrectSales, "Correct Sales",
            "Void, discount and refund. Held by senior floor staff; the amount " +
            "they may discount is bounded separately.",
            ModuleCode.POS, 12,
            new[]
            {
                "POS.Sales.Void", "POS.Sales.Refund", "POS.Sales.Edit",
                "POS.Sales.ApplyDiscount", "POS.Orders.Cancel",
                "POS.Refunds.View", "POS.Refunds.Create", "POS.Refunds.Edit",
                "POS.Refunds.Cancel", "POS.Refunds.Submit", "POS.Refunds.QuickRefund",
            }),

        new(ApproveExceptions, "Approve Exceptions",
            "Authorise another user's blocked action by PIN, and approve refunds. " +
            "This is the duty that makes someone a manager for override purposes.",
            ModuleCode.POS, 13,
            new[]
            {
                "POS.ManagerOverride.ApplyOverride", "POS.ManagerOverride.ApproveDiscount",
                "POS.ManagerOverride.ApproveVoid", "POS.ManagerOverride.ApproveRefund",
                "POS.ManagerOverride.ViewOverrideLog",
                "POS.Refunds.Approve", "POS.Refunds.Reject", "POS.Refunds.Process", "POS.Refunds.Delete",
            }),

        new(RunKitchen, "Run Kitchen",
            "Work the kitchen display: see tickets, bump, mark ready. No till access.",
            ModuleCode.POS, 14,
            new[]
            {
                "POS.Kitchen.ViewTickets", "POS.Kitchen.ManageTickets", "POS.Kitchen.BumpOrders",
                "POS.Kitchen.MarkReady", "POS.Kitchen.ViewStations", "POS.Kitchen.ChangePriority",
                "POS.Orders.View",
            }),

        new(WaitTables, "Wait Tables",
            "Seat guests, manage table status and reservations.",
            ModuleCode.POS, 15,
            new[]
            {
                "POS.Tables.View", "POS.Tables.ManageStatus", "POS.Tables.ManageReservations",
                "POS.TableSections.View",
                "POS.Reservations.View", "POS.Reservations.Create", "POS.Reservations.Edit",
                "POS.Reservations.Cancel", "POS.Reservations.Confirm", "POS.Reservations.Delete",
            }),

        new(TakePhoneOrders, "Take Phone Orders",
            "Call-centre order entry with customer lookup. No till, no floor.",
            ModuleCode.POS, 16,
            new[]
            {
                "POS.Orders.View", "POS.Orders.Create", "POS.Orders.Edit",
                "POS.MenuItems.View", "POS.MenuCategories.View",
                "POS.Customers.View", "POS.Customers.Create", "POS.Customers.Edit",
                "POS.Customers.ViewHistory",
            }),

        new(HandleOnlineOrders, "Handle Online Orders",
            "Accept or reject orders arriving from the storefront.",
            ModuleCode.POS, 17,
            new[]
            {
                "POS.OnlineOrders.View", "POS.OnlineOrders.Accept",
                "POS.OnlineOrders.Reject", "POS.OnlineOrders.Edit",
            }),

        new(ManageShift, "Manage Shift",
            "Close out a shift and move cash. Does not include opening or closing the business day.",
            ModuleCode.POS, 18,
            new[]
            {
                "POS.Shifts.View", "POS.Shifts.CloseOut", "POS.Shifts.ViewReports",
                "POS.CashDrawers.CashDrop", "POS.CashDrawers.CashPickup",
                "POS.BusinessDays.View",
            }),

        new(OpenCloseDay, "Open and Close Day",
            "Start and end the trading day for a branch.",
            ModuleCode.POS, 19,
            new[]
            {
                "POS.BusinessDays.View", "POS.BusinessDays.Open", "POS.BusinessDays.Close",
                "POS.BusinessDays.Approve", "POS.BusinessDays.AutoCloseStale",
                "POS.BusinessDays.ViewReports",
                "POS.Shifts.View", "POS.Shifts.CloseOut",
            }),

        new(ReconcileDrawer, "Reconcile Drawer",
            "Count down the drawer and run the end-of-day summary.",
            ModuleCode.POS, 20,
            new[]
            {
                "POS.CashDrawers.View", "POS.CashDrawers.Close", "POS.CashDrawers.ViewTransactions",
                "POS.CashDrawers.CashDrop", "POS.CashDrawers.CashPickup",
                "POS.Reports.ViewDailySummary",
            }),

        new(SuperviseStaff, "Supervise Staff",
            "Roster shifts, run tip pools, review staff performance.",
            ModuleCode.POS, 21,
            new[]
            {
                "POS.Shifts.View", "POS.Shifts.Create", "POS.Shifts.Edit", "POS.Shifts.Delete",
                "POS.Tips.View", "POS.Tips.Create", "POS.Tips.Edit", "POS.Tips.Delete",
                "POS.Tips.ManagePools", "POS.Tips.Distribute", "POS.Tips.ViewReports",
                "POS.Reports.ViewEmployeeReport",
            }),

        new(ViewSalesReports, "View Sales Reports",
            "Read and export branch sales reporting.",
            ModuleCode.POS, 22,
            new[]
            {
                "POS.Reports.ViewDailySummary", "POS.Reports.ViewSalesReport",
                "POS.Reports.ViewKitchenReport", "POS.Reports.ViewTipReport", "POS.Reports.Export",
                "POS.Sales.Export", "POS.Refunds.ViewSummary", "POS.Refunds.Export",
                "Reports.Sales.View", "Reports.Sales.Export", "Reports.Sales.ViewDailySummary",
                "Reports.Sales.ViewMonthlySummary", "Reports.Sales.ViewByProduct",
                "Reports.Sales.ViewByCategory", "Reports.Sales.ViewByCustomer",
                "Reports.Sales.ViewByCashier",
            }),

        // Back-office configuration. These could have been rolled up but the
        // catalogue is where someone decides who may change a price versus
        // who may only fix a spelling, so they are separate here.
        new(ManageMenu, "Manage Menu",
            "Create and edit menu items, categories and modifiers. Pricing is a separate duty.",
            ModuleCode.POS, 40,
            new[]
            {
                "POS.MenuItems.View", "POS.MenuItems.Create", "POS.MenuItems.Edit", "POS.MenuItems.Delete",
                "POS.MenuItems.ManageAvailability",
                "POS.MenuCategories.View", "POS.MenuCategories.Create", "POS.MenuCategories.Edit",
                "POS.MenuCategories.Delete", "POS.MenuCategories.ManageOrder",
                "POS.ModifierGroups.View", "POS.ModifierGroups.Create",
                "POS.ModifierGroups.Edit", "POS.ModifierGroups.Delete",
                "POS.Modifiers.View", "POS.Modifiers.Create", "POS.Modifiers.Edit", "POS.Modifiers.Delete",
            }),

        new(ManagePricing, "Manage Pricing",
            "Set prices, price lists and sales channels. Deliberately separate " +
            "from menu editing so a supervisor can fix a name without changing money.",
            ModuleCode.POS, 41,
            new[]
            {
                "POS.MenuItems.ViewPricing", "POS.MenuItems.EditPricing",
                "POS.Modifiers.ViewPricing", "POS.Modifiers.EditPricing",
                "POS.PriceLists.View", "POS.PriceLists.Create", "POS.PriceLists.Edit",
                "POS.PriceLists.Delete", "POS.PriceLists.EditPrices",
                "POS.SalesChannels.View", "POS.SalesChannels.Create", "POS.SalesChannels.Edit",
                "POS.SalesChannels.Delete",
            }),

        new(ManageRecipes, "Manage Recipes",
            "Build recipes and review food cost.",
            ModuleCode.POS, 42,
            new[]
            {
                "POS.Recipes.View", "POS.Recipes.Create", "POS.Recipes.Edit", "POS.Recipes.Delete",
                "POS.Recipes.CalculateCost", "POS.Recipes.ViewCostAnalysis",
            }),

        new(ManageTables, "Manage Floor Plan",
            "Define tables and sections.",
            ModuleCode.POS, 43,
            new[]
            {
                "POS.Tables.View", "POS.Tables.Create", "POS.Tables.Edit", "POS.Tables.Delete",
                "POS.TableSections.View", "POS.TableSections.Create",
                "POS.TableSections.Edit", "POS.TableSections.Delete",
            }),

        new(ManagePrinting, "Manage Printing",
            "Configure printers, routing rules and receipt templates.",
            ModuleCode.POS, 45,
            new[]
            {
                "POS.Printing.ViewPrinters", "POS.Printing.ManagePrinters",
                "POS.Printing.ViewPrinterRules", "POS.Printing.ManagePrinterRules",
                "POS.Printing.ViewReceiptSettings", "POS.Printing.ManageReceiptSettings",
                "POS.Printing.ViewTemplates", "POS.Printing.ManageTemplates",
                "POS.Printing.ViewPrintJobs",
            }),

        new(ManagePaymentMethods, "Manage Payment Methods",
            "Add and retire the tender types the tills accept.",
            ModuleCode.POS, 46,
            new[]
            {
                "POS.PaymentMethods.View", "POS.PaymentMethods.Create", "POS.PaymentMethods.Edit",
                "POS.PaymentMethods.Delete", "POS.PaymentMethods.Activate",
                "POS.PaymentMethods.Deactivate",
            }),

        new(ManageKitchenStations, "Manage Kitchen Stations",
            "Define kitchen stations and what routes to them.",
            ModuleCode.POS, 47,
            new[]
            {
                "POS.Kitchen.ViewStations", "POS.Kitchen.ManageStations",
            }),

        new(ManageOverridePins, "Manage Override PINs",
            "Issue and reset the PINs used to authorise blocked actions.",
            ModuleCode.POS, 48,
            new[]
            {
                "POS.ManagerOverride.ManagePins", "POS.ManagerOverride.ViewOverrideLog",
            }),

        new(ManageCustomers, "Manage Customers",
            "Full customer record management including deletion and export.",
            ModuleCode.POS, 49,
            new[]
            {
                "POS.Customers.View", "POS.Customers.Create", "POS.Customers.Edit",
                "POS.Customers.Delete", "POS.Customers.ViewHistory",
                "POS.Customers.ManageLoyalty", "POS.Customers.Export",
            }),

        new(ManagePosSettings, "Manage POS Settings",
            "Tenant-wide point-of-sale configuration, including setting up a " +
            "branch's cash drawers.",
            ModuleCode.POS, 50,
            new[]
            {
                "TenantSettings.ViewPos", "TenantSettings.EditPos", "POS.CashDrawers.Create",
            }),

        new(ManageStorefront, "Manage Online Storefront",
            "Configure the public ordering site.",
            ModuleCode.POS, 51,
            new[]
            {
                "TenantSettings.ViewOrderingWeb", "TenantSettings.EditOrderingWeb",
            }),

        // Delivery duties, under the delivery module.
        new(RunDeliveries, "Dispatch Deliveries",
            "Assign riders and track delivery progress from the branch.",
            ModuleCode.DELIVERY, 60,
            new[]
            {
                "POS.Deliveries.View", "POS.Deliveries.Assign",
                "POS.Deliveries.UpdateStatus", "POS.Deliveries.ViewDashboard",
                "POS.DeliveryDrivers.View", "POS.DeliveryDrivers.ManageStatus",
                "POS.DeliveryZones.View",
            }),

        new(DriveDeliveries, "Drive Deliveries",
            "A rider's own view: see assigned drops and update their status. " +
            "No dispatch, no till.",
            ModuleCode.DELIVERY, 61,
            new[]
            {
                "POS.Deliveries.View", "POS.Deliveries.UpdateStatus", "POS.Orders.View",
            }),

        new(ManageDeliveryConfig, "Manage Delivery Setup",
            "Define delivery zones, pricing and the rider roster.",
            ModuleCode.DELIVERY, 62,
            new[]
            {
                "POS.DeliveryZones.View", "POS.DeliveryZones.Create", "POS.DeliveryZones.Edit",
                "POS.DeliveryZones.Delete", "POS.DeliveryZones.ManageAreaMappings",
                "POS.DeliveryZones.ManageBranchPricing",
                "POS.DeliveryDrivers.View", "POS.DeliveryDrivers.Create",
                "POS.DeliveryDrivers.Edit", "POS.DeliveryDrivers.Delete",
                "POS.Deliveries.ManageThirdParty",
            }),
    };

    #endregion
}
