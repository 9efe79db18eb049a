/*
 * Defines the permission catalogue as string constants in nested static classes, and builds lists
 * from it at run time by reflection. Each value is a dot-separated path whose first segment names
 * a module. GetAllPermissions walks every public nested class depth-first through
 * GetPermissionsFromClass, which appends each public const string to one shared list; it then
 * removes duplicates and sorts. GetPermissionsByModule takes that sorted list and groups each
 * value by the text before its first dot. Nothing is cached, so each call repeats the reflection
 * walk. A new const string in any public nested class appears in both results with no other
 * registration.
 */
namespace WelbeRa.Shared.Constants;

/// <summary>
/// System-defined permission constants
/// </summary>
public static class PermissionConstants
{
    /// <summary>
    /// Get all permissions as a flat list
    /// </summary>
    public static List<string> GetAllPermissions()
    {
        // A single accumulator handed to every recursive GetPermissionsFromClass call, so values
        // from all nesting depths land in one list. It may hold repeats until the Distinct step
        // below.
        var permissions = new List<string>();

        // Get all constants from nested classes
        var nestedTypes = typeof(PermissionConstants).GetNestedTypes();

        // Only the direct nested classes of PermissionConstants are visited here; deeper levels
        // such as Inventory.Batches are reached by the recursion inside GetPermissionsFromClass.
        // GetNestedTypes() with no arguments returns public nested types only, so a non-public
        // nested class and everything under it would stay out of the catalogue.
        foreach (var type in nestedTypes)
        {
            // The walk starts at the nested types, not at PermissionConstants itself, so a const
            // string declared directly on the outer class would not be collected.
            GetPermissionsFromClass(type, permissions);
        }

        // Distinct collapses equal values, so two constants holding the same text count once.
        // OrderBy uses the default culture-aware string comparer, which makes the result
        // independent of the order in which reflection returned types and fields. For example
        // "Users.View", "CRM.Campaigns.View" and "Dashboard.View" come back as the CRM entry, then
        // Dashboard, then Users. A new list is built on every call, so a caller may change it
        // without affecting later calls.
        return permissions.Distinct().OrderBy(p => p).ToList();
    }

    /// <summary>
    /// Depth-first collector: it first adds the const string values declared on type, then recurses
    /// into each of its public nested types, appending everything to the caller's list. For
    /// Inventory it adds nothing at its own level, because that class has only nested classes, and
    /// then descends into Batches, Categories, Dashboard and the rest. It never clears or creates
    /// the list, so the caller must pass an existing one.
    /// </summary>
    private static void GetPermissionsFromClass(Type type, List<string> permissions)
    {
        // The global:: prefix is required because, inside PermissionConstants, the bare name
        // System resolves to the nested PermissionConstants.System class instead of the System
        // namespace. The filter keeps only compile-time string constants. IsLiteral is true for
        // const fields and false for static readonly ones, so a static readonly string added here
        // would be skipped. The FieldType check excludes const numbers and other non-string
        // literals. FlattenHierarchy only adds inherited public static members, and these static
        // classes inherit from object alone.
        var fields = type.GetFields(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.FlattenHierarchy)
            .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(string));

        foreach (var field in fields)
        {
            // GetValue(null) is the static-field form, since there is no instance to read from.
            // The null-conditional covers a const string whose value is null.
            var value = field.GetValue(null)?.ToString();
            // Null and empty values are dropped, so they never enter the catalogue and cannot
            // become an empty module key in GetPermissionsByModule.
            if (!string.IsNullOrEmpty(value))
            {
                permissions.Add(value);
            }
        }

        // Recursively get from nested types
        var nestedTypes = type.GetNestedTypes();
        // Recursion has no depth limit and mirrors the class nesting exactly. For example, Reports
        // yields its own four constants before those of Reports.Financial, Reports.Inventory and
        // Reports.Sales. The final sort in GetAllPermissions makes this visiting order invisible
        // to callers.
        foreach (var nestedType in nestedTypes)
        {
            // The same list instance is passed down, so constants from nested types are appended
            // after those of their parent rather than returned and merged.
            GetPermissionsFromClass(nestedType, permissions);
        }
    }

    /// <summary>
    /// Get permissions grouped by module
    /// </summary>
    public static Dictionary<string, List<string>> GetPermissionsByModule()
    {
        // Reuses the deduplicated, sorted list. As a result, each group's entries keep that sorted
        // order, and any string appears exactly once across all groups. Every call here also
        // repeats the full reflection walk.
        var allPermissions = GetAllPermissions();
        // Keys use the default Dictionary comparer, which is ordinal and case-sensitive. Module
        // prefixes that differ only in letter case would therefore form separate groups.
        var grouped = new Dictionary<string, List<string>>();

        foreach (var permission in allPermissions)
        {
            // Splitting a non-empty string on '.' always yields at least one element, so parts[0]
            // always exists. A value without any dot becomes its own module name in full.
            var parts = permission.Split('.');
            // Only the first segment decides the group, however deep the value is nested. For
            // example, "Inventory.Batches.View" gives "Inventory", while "Reports.Inventory.View"
            // gives "Reports", so inventory reports sit with the other report permissions and not
            // in the Inventory group. Likewise "CRM.Settings.View" falls under "CRM", apart from
            // the top-level "Settings.*" values.
            var module = parts[0]; // Get first part (module name)

            // The first value seen for a module creates its list; later values with the same
            // prefix reuse that list.
            if (!grouped.ContainsKey(module))
            {
                grouped[module] = new List<string>();
            }

            // Appending in the order of the already sorted input keeps each module's list
            // alphabetical without a second sort.
            grouped[module].Add(permission);
        }

        // Every key maps to a non-empty list. With the constants shown, the keys are the thirteen
        // first segments: CRM, Dashboard, Inventory, Messaging, POS, Permissions, Reports, Roles,
        // Settings, System, TenantSettings, Tenants and Users.
        return grouped;
    }

    /// <summary>
    /// Dashboard permissions
    /// </summary>
    public static class Dashboard
    {
        /// <summary>
        /// These top-level Dashboard values form the "Dashboard" module. They never collide with
        /// Inventory.Dashboard or CRM.Dashboard, because those strings carry their own module
        /// prefix, so Distinct keeps all of them. Since these are const fields, code compiled
        /// against them embeds the literal text; a changed value reaches other assemblies only
        /// after they are rebuilt.
        /// </summary>
        public const string View = "Dashboard.View";
        public const string ViewSalesMetrics = "Dashboard.ViewSalesMetrics";
        public const string ViewInventoryMetrics = "Dashboard.ViewInventoryMetrics";
        public const string ViewFinancialMetrics = "Dashboard.ViewFinancialMetrics";
        public const string Export = "Dashboard.Export";
    }

    /// <summary>
    /// Inventory module permissions
    /// </summary>
    public static class Inventory
    {
        /// <summary>
        /// Each const field contributes one catalogue entry. The string value, not the C# field or
        /// class name, is what GetAllPermissions returns and GetPermissionsByModule groups.
        /// Renaming a field leaves the catalogue unchanged, while editing its text changes it.
        /// </summary>
        public static class Batches
        {
            public const string View = "Inventory.Batches.View";
            public const string Create = "Inventory.Batches.Create";
            public const string Edit = "Inventory.Batches.Edit";
            public const string Delete = "Inventory.Batches.Delete";
            public const string SetQualityStatus = "Inventory.Batches.SetQualityStatus";
            public const string ViewExpiring = "Inventory.Batches.ViewExpiring";
            public const string Export = "Inventory.Batches.Export";
        }

        public static class Categories
        {
            public const string View = "Inventory.Categories.View";
            public const string Create = "Inventory.Categories.Create";
            public const string Edit = "Inventory.Categories.Edit";
            public const string Delete = "Inventory.Categories.Delete";
            public const string ManageHierarchy = "Inventory.Categories.ManageHierarchy";
        }

        /// <summary>
        /// This nested Dashboard shares its simple name with the top-level Dashboard class. Inside
        /// Inventory the bare name Dashboard refers to this one, and its values stay distinct
        /// through the "Inventory." prefix.
        /// </summary>
        public static class Dashboard
        {
            public const string View = "Inventory.Dashboard.View";
            public const string ViewMetrics = "Inventory.Dashboard.ViewMetrics";
            public const string Export = "Inventory.Dashboard.Export";
        }

        public static class DirectReceipts
        {
            public const string View = "Inventory.DirectReceipts.View";
            public const string Create = "Inventory.DirectReceipts.Create";
            public const string Edit = "Inventory.DirectReceipts.Edit";
            public const string Delete = "Inventory.DirectReceipts.Delete";
            public const string Submit = "Inventory.DirectReceipts.Submit";
            public const string Approve = "Inventory.DirectReceipts.Approve";
            public const string Post = "Inventory.DirectReceipts.Post";
            public const string Reject = "Inventory.DirectReceipts.Reject";
            public const string Cancel = "Inventory.DirectReceipts.Cancel";
            public const string Print = "Inventory.DirectReceipts.Print";
            public const string ViewPayment = "Inventory.DirectReceipts.ViewPayment";
        }

        /// <summary>
        /// GoodsReceivedNotes repeats the verbs used by DirectReceipts (Submit, Approve, Post,
        /// Reject, Cancel, Print). The class segment in each string keeps every value unique, so
        /// Distinct merges none of them.
        /// </summary>
        public static class GoodsReceivedNotes
        {
            public const string View = "Inventory.GoodsReceivedNotes.View";
            public const string Create = "Inventory.GoodsReceivedNotes.Create";
            public const string Edit = "Inventory.GoodsReceivedNotes.Edit";
            public const string Delete = "Inventory.GoodsReceivedNotes.Delete";
            public const string Submit = "Inventory.GoodsReceivedNotes.Submit";
            public const string Approve = "Inventory.GoodsReceivedNotes.Approve";
            public const string Post = "Inventory.GoodsReceivedNotes.Post";
            public const string Reject = "Inventory.GoodsReceivedNotes.Reject";
            public const string Cancel = "Inventory.GoodsReceivedNotes.Cancel";
            public const string Print = "Inventory.GoodsReceivedNotes.Print";
        }

        public static class OpeningStock
        {
            public const string View = "Inventory.OpeningStock.View";
            public const string Create = "Inventory.OpeningStock.Create";
            public const string Edit = "Inventory.OpeningStock.Edit";
            public const string Delete = "Inventory.OpeningStock.Delete";
            public const string Post = "Inventory.OpeningStock.Post";
            public const string Cancel = "Inventory.OpeningStock.Cancel";
            public const string Reverse = "Inventory.OpeningStock.Reverse";
        }

        public static class Products
        {
            public const string View = "Inventory.Products.View";
            public const string Create = "Inventory.Products.Create";
            public const string Edit = "Inventory.Products.Edit";
            public const string Delete = "Inventory.Products.Delete";
            public const string Export = "Inventory.Products.Export";
            public const string Import = "Inventory.Products.Import";
            public const string ViewPricing = "Inventory.Products.ViewPricing";
            public const string EditPricing = "Inventory.Products.EditPricing";
            public const string ViewCost = "Inventory.Products.ViewCost";
            public const string EditCost = "Inventory.Products.EditCost";
        }

        public static class PurchaseOrders
        {
            public const string View = "Inventory.PurchaseOrders.View";
            public const string Create = "Inventory.PurchaseOrders.Create";
            public const string Edit = "Inventory.PurchaseOrders.Edit";
            public const string Delete = "Inventory.PurchaseOrders.Delete";
            public const string Approve = "Inventory.PurchaseOrders.Approve";
            public const string Receive = "Inventory.PurchaseOrders.Receive";
            public const string Cancel = "Inventory.PurchaseOrders.Cancel";
            public const string ViewPricing = "Inventory.PurchaseOrders.ViewPricing";
            public const string Export = "Inventory.PurchaseOrders.Export";
        }

        /// <summary>
        /// Stock.Count and the StockCounts class both concern counting, but their strings differ,
        /// so both are listed and both group under "Inventory".
        /// </summary>
        public static class Stock
        {
            public const string View = "Inventory.Stock.View";
            public const string Adjust = "Inventory.Stock.Adjust";
            public const string Transfer = "Inventory.Stock.Transfer";
            public const string Count = "Inventory.Stock.Count";
            public const string ViewMovements = "Inventory.Stock.ViewMovements";
            public const string ApproveAdjustments = "Inventory.Stock.ApproveAdjustments";
            public const string ApproveTransfers = "Inventory.Stock.ApproveTransfers";
        }

        public static class StockAlerts
        {
            public const string View = "Inventory.StockAlerts.View";
            public const string ViewHistory = "Inventory.StockAlerts.ViewHistory";
            public const string SendLowStock = "Inventory.StockAlerts.SendLowStock";
            public const string SendExpiry = "Inventory.StockAlerts.SendExpiry";
            public const string Resolve = "Inventory.StockAlerts.Resolve";
            public const string Configure = "Inventory.StockAlerts.Configure";
        }

        public static class StockCounts
        {
            public const string View = "Inventory.StockCounts.View";
            public const string Create = "Inventory.StockCounts.Create";
            public const string Edit = "Inventory.StockCounts.Edit";
            public const string Delete = "Inventory.StockCounts.Delete";
            public const string Start = "Inventory.StockCounts.Start";
            public const string RecordCount = "Inventory.StockCounts.RecordCount";
            public const string Submit = "Inventory.StockCounts.Submit";
            public const string Approve = "Inventory.StockCounts.Approve";
            public const string Reject = "Inventory.StockCounts.Reject";
            public const string Post = "Inventory.StockCounts.Post";
            public const string Cancel = "Inventory.StockCounts.Cancel";
            public const string Export = "Inventory.StockCounts.Export";
        }

        public static class StockMovements
        {
            public const string View = "Inventory.StockMovements.View";
            public const string Create = "Inventory.StockMovements.Create";
            public const string Edit = "Inventory.StockMovements.Edit";
            public const string Delete = "Inventory.StockMovements.Delete";
            public const string Export = "Inventory.StockMovements.Export";
        }

        /// <summary>
        /// StockReservations, like every Inventory class, holds only const strings. Adding a verb
        /// here needs only a new const line to appear in both collector results.
        /// </summary>
        public static class StockReservations
        {
            public const string View = "Inventory.StockReservations.View";
            public const string Create = "Inventory.StockReservations.Create";
            public const string Edit = "Inventory.StockReservations.Edit";
            public const string Delete = "Inventory.StockReservations.Delete";
            public const string Release = "Inventory.StockReservations.Release";
            public const string Consume = "Inventory.StockReservations.Consume";
            public const string Cancel = "Inventory.StockReservations.Cancel";
            public const string Extend = "Inventory.StockReservations.Extend";
            public const string Export = "Inventory.StockReservations.Export";
        }

        public static class SupplierBills
        {
            public const string View = "Inventory.SupplierBills.View";
            public const string Create = "Inventory.SupplierBills.Create";
            public const string Edit = "Inventory.SupplierBills.Edit";
            public const string Delete = "Inventory.SupplierBills.Delete";
            public const string Post = "Inventory.SupplierBills.Post";
            public const string Pay = "Inventory.SupplierBills.Pay";
            public const string Export = "Inventory.SupplierBills.Export";
        }

        public static class SupplierReturns
        {
            public const string View = "Inventory.SupplierReturns.View";
            public const string Create = "Inventory.SupplierReturns.Create";
            public const string Edit = "Inventory.SupplierReturns.Edit";
            public const string Delete = "Inventory.SupplierReturns.Delete";
            public const string Submit = "Inventory.SupplierReturns.Submit";
            public const string Approve = "Inventory.SupplierReturns.Approve";
            public const string Reject = "Inventory.SupplierReturns.Reject";
            public const string Ship = "Inventory.SupplierReturns.Ship";
            public const string Complete = "Inventory.SupplierReturns.Complete";
            public const string Cancel = "Inventory.SupplierReturns.Cancel";
            public const string Export = "Inventory.SupplierReturns.Export";
        }

        public static class Suppliers
        {
            public const string View = "Inventory.Suppliers.View";
            public const string Create = "Inventory.Suppliers.Create";
            public const string Edit = "Inventory.Suppliers.Edit";
            public const string Delete = "Inventory.Suppliers.Delete";
            public const string ViewContactInfo = "Inventory.Suppliers.ViewContactInfo";
            public const string ManageContacts = "Inventory.Suppliers.ManageContacts";
        }

        public static class UnitOfMeasureConversions
        {
            public const string View = "Inventory.UnitOfMeasureConversions.View";
            public const string Create = "Inventory.UnitOfMeasureConversions.Create";
            public const string Edit = "Inventory.UnitOfMeasureConversions.Edit";
            public const string Delete = "Inventory.UnitOfMeasureConversions.Delete";
        }

        public static class UnitOfMeasures
        {
            public const string View = "Inventory.UnitOfMeasures.View";
            public const string Create = "Inventory.UnitOfMeasures.Create";
            public const string Edit = "Inventory.UnitOfMeasures.Edit";
            public const string Delete = "Inventory.UnitOfMeasures.Delete";
        }

        public static class Warehouses
        {
            public const string View = "Inventory.Warehouses.View";
            public const string Create = "Inventory.Warehouses.Create";
            public const string Edit = "Inventory.Warehouses.Edit";
            public const string Delete = "Inventory.Warehouses.Delete";
            public const string SetDefault = "Inventory.Warehouses.SetDefault";
            public const string ManageLocations = "Inventory.Warehouses.ManageLocations";
        }
    }

    /// <summary>
    /// Messaging permissions
    /// </summary>
    public static class Messaging
    {
        /// <summary>
        /// Messages holds a single constant. A nested class with one entry is collected like any
        /// other, and all Messaging values share the "Messaging" key.
        /// </summary>
        public static class Messages
        {
            public const string View = "Messaging.Messages.View";
        }

        public static class Preferences
        {
            public const string View = "Messaging.Preferences.View";
            public const string Manage = "Messaging.Preferences.Manage";
        }

        public static class Templates
        {
            public const string View = "Messaging.Templates.View";
            public const string Manage = "Messaging.Templates.Manage";
        }

        public static class WhatsApp
        {
            public const string View = "Messaging.WhatsApp.View";
            public const string Manage = "Messaging.WhatsApp.Manage";
        }
    }

    /// <summary>
    /// POS (Point of Sale) permissions
    /// </summary>
    public static class POS
    {
        /// <summary>
        /// POS declares no constants at its own level, so every POS value is reached one nesting
        /// level down. All of them group under "POS".
        /// </summary>
        public static class Branches
        {
            public const string View = "POS.Branches.View";
            public const string Create = "POS.Branches.Create";
            public const string Edit = "POS.Branches.Edit";
            public const string Delete = "POS.Branches.Delete";
            public const string SetDefault = "POS.Branches.SetDefault";
            public const string ViewSettings = "POS.Branches.ViewSettings";
            public const string ManageSettings = "POS.Branches.ManageSettings";
        }

        public static class BusinessDays
        {
            public const string View = "POS.BusinessDays.View";
            public const string Open = "POS.BusinessDays.Open";
            public const string Close = "POS.BusinessDays.Close";
            public const string Approve = "POS.BusinessDays.Approve";
            public const string ViewReports = "POS.BusinessDays.ViewReports";
            public const string AutoCloseStale = "POS.BusinessDays.AutoCloseStale";
        }

        public static class CashDrawers
        {
            public const string View = "POS.CashDrawers.View";
            public const string Create = "POS.CashDrawers.Create";
            public const string Open = "POS.CashDrawers.Open";
            public const string Close = "POS.CashDrawers.Close";
            public const string CashDrop = "POS.CashDrawers.CashDrop";
            public const string CashPickup = "POS.CashDrawers.CashPickup";
            public const string ViewTransactions = "POS.CashDrawers.ViewTransactions";
        }

        public static class Customers
        {
            public const string View = "POS.Customers.View";
            public const string Create = "POS.Customers.Create";
            public const string Edit = "POS.Customers.Edit";
            public const string Delete = "POS.Customers.Delete";
            public const string ViewHistory = "POS.Customers.ViewHistory";
            public const string ManageLoyalty = "POS.Customers.ManageLoyalty";
            public const string Export = "POS.Customers.Export";
        }

        public static class Deliveries
        {
            public const string View = "POS.Deliveries.View";
            public const string Assign = "POS.Deliveries.Assign";
            public const string UpdateStatus = "POS.Deliveries.UpdateStatus";
            public const string ViewDashboard = "POS.Deliveries.ViewDashboard";
            public const string ManageThirdParty = "POS.Deliveries.ManageThirdParty";
        }

        public static class DeliveryDrivers
        {
            public const string View = "POS.DeliveryDrivers.View";
            public const string Create = "POS.DeliveryDrivers.Create";
            public const string Edit = "POS.DeliveryDrivers.Edit";
            public const string Delete = "POS.DeliveryDrivers.Delete";
            public const string ManageStatus = "POS.DeliveryDrivers.ManageStatus";
        }

        public static class DeliveryZones
        {
            public const string View = "POS.DeliveryZones.View";
            public const string Create = "POS.DeliveryZones.Create";
            public const string Edit = "POS.DeliveryZones.Edit";
            public const string Delete = "POS.DeliveryZones.Delete";
            public const string ManageAreaMappings = "POS.DeliveryZones.ManageAreaMappings";
            public const string ManageBranchPricing = "POS.DeliveryZones.ManageBranchPricing";
        }

        /// <summary>
        /// Kitchen has no plain View constant. The collectors expect no fixed set of verbs per
        /// class, only public const string fields.
        /// </summary>
        public static class Kitchen
        {
            public const string ViewTickets = "POS.Kitchen.ViewTickets";
            public const string ManageTickets = "POS.Kitchen.ManageTickets";
            public const string BumpOrders = "POS.Kitchen.BumpOrders";
            public const string MarkReady = "POS.Kitchen.MarkReady";
            public const string ViewStations = "POS.Kitchen.ViewStations";
            public const string ManageStations = "POS.Kitchen.ManageStations";
            public const string ChangePriority = "POS.Kitchen.ChangePriority";
        }

        /// <summary>
        /// ManagerOverride likewise has no View entry. Its values sort and group exactly like the
        /// other POS strings.
        /// </summary>
        public static class ManagerOverride
        {
            public const string ApplyOverride = "POS.ManagerOverride.ApplyOverride";
            public const string ApproveDiscount = "POS.ManagerOverride.ApproveDiscount";
            public const string ApproveVoid = "POS.ManagerOverride.ApproveVoid";
            public const string ApproveRefund = "POS.ManagerOverride.ApproveRefund";
            public const string ManagePins = "POS.ManagerOverride.ManagePins";
            public const string ViewOverrideLog = "POS.ManagerOverride.ViewOverrideLog";
        }

        public static class MenuCategories
        {
            public const string View = "POS.MenuCategories.View";
            public const string Create = "POS.MenuCategories.Create";
            public const string Edit = "POS.MenuCategories.Edit";
            public const string Delete = "POS.MenuCategories.Delete";
            public const string ManageOrder = "POS.MenuCategories.ManageOrder";
        }

        public static class MenuItems
        {
            public const string View = "POS.MenuItems.View";
            public const string Create = "POS.MenuItems.Create";
            public const string Edit = "POS.MenuItems.Edit";
            public const string Delete = "POS.MenuItems.Delete";
            public const string ViewPricing = "POS.MenuItems.ViewPricing";
            public const string EditPricing = "POS.MenuItems.EditPricing";
            public const string ManageAvailability = "POS.MenuItems.ManageAvailability";
        }

        public static class ModifierGroups
        {
            public const string View = "POS.ModifierGroups.View";
            public const string Create = "POS.ModifierGroups.Create";
            public const string Edit = "POS.ModifierGroups.Edit";
            public const string Delete = "POS.ModifierGroups.Delete";
        }

        public static class Modifiers
        {
            public const string View = "POS.Modifiers.View";
            public const string Create = "POS.Modifiers.Create";
            public const string Edit = "POS.Modifiers.Edit";
            public const string Delete = "POS.Modifiers.Delete";
            public const string ViewPricing = "POS.Modifiers.ViewPricing";
            public const string EditPricing = "POS.Modifiers.EditPricing";
        }

        public static class OnlineOrders
        {
            public const string View = "POS.OnlineOrders.View";
            public const string Accept = "POS.OnlineOrders.Accept";
            public const string Reject = "POS.OnlineOrders.Reject";
            public const string Edit = "POS.OnlineOrders.Edit";
        }

        public static class Orders
        {
            public const string View = "POS.Orders.View";
            public const string Create = "POS.Orders.Create";
            public const string Edit = "POS.Orders.Edit";
            public const string Cancel = "POS.Orders.Cancel";
            public const string Hold = "POS.Orders.Hold";
            public const string Resume = "POS.Orders.Resume";
            public const string Print = "POS.Orders.Print";
        }

        public static class PaymentMethods
        {
            public const string View = "POS.PaymentMethods.View";
            public const string Create = "POS.PaymentMethods.Create";
            public const string Edit = "POS.PaymentMethods.Edit";
            public const string Delete = "POS.PaymentMethods.Delete";
            public const string Activate = "POS.PaymentMethods.Activate";
            public const string Deactivate = "POS.PaymentMethods.Deactivate";
        }

        /// <summary>
        /// The class is named PosReports, but its values begin "POS.Reports.". Only the values are
        /// collected, so these entries sort as POS.Reports.* and group under "POS".
        /// </summary>
        public static class PosReports
        {
            public const string ViewDailySummary = "POS.Reports.ViewDailySummary";
            public const string ViewSalesReport = "POS.Reports.ViewSalesReport";
            public const string ViewEmployeeReport = "POS.Reports.ViewEmployeeReport";
            public const string ViewKitchenReport = "POS.Reports.ViewKitchenReport";
            public const string ViewTipReport = "POS.Reports.ViewTipReport";
            public const string Export = "POS.Reports.Export";
        }

        public static class PriceLists
        {
            public const string View = "POS.PriceLists.View";
            public const string Create = "POS.PriceLists.Create";
            public const string Edit = "POS.PriceLists.Edit";
            public const string Delete = "POS.PriceLists.Delete";
            public const string EditPrices = "POS.PriceLists.EditPrices";
        }

        public static class Printing
        {
            public const string ViewPrinters = "POS.Printing.ViewPrinters";
            public const string ManagePrinters = "POS.Printing.ManagePrinters";
            public const string ViewPrinterRules = "POS.Printing.ViewPrinterRules";
            public const string ManagePrinterRules = "POS.Printing.ManagePrinterRules";
            public const string ViewReceiptSettings = "POS.Printing.ViewReceiptSettings";
            public const string ManageReceiptSettings = "POS.Printing.ManageReceiptSettings";
            public const string ViewTemplates = "POS.Printing.ViewTemplates";
            public const string ManageTemplates = "POS.Printing.ManageTemplates";
            public const string ViewPrintJobs = "POS.Printing.ViewPrintJobs";
        }

        public static class Recipes
        {
            public const string View = "POS.Recipes.View";
            public const string Create = "POS.Recipes.Create";
            public const string Edit = "POS.Recipes.Edit";
            public const string Delete = "POS.Recipes.Delete";
            public const string CalculateCost = "POS.Recipes.CalculateCost";
            public const string ViewCostAnalysis = "POS.Recipes.ViewCostAnalysis";
        }

        /// <summary>
        /// Refund-related strings also exist in Sales ("POS.Sales.Refund") and ManagerOverride
        /// ("POS.ManagerOverride.ApproveRefund"). Each is a separate catalogue entry, because only
        /// identical text is collapsed.
        /// </summary>
        public static class Refunds
        {
            public const string View = "POS.Refunds.View";
            public const string Create = "POS.Refunds.Create";
            public const string Edit = "POS.Refunds.Edit";
            public const string Delete = "POS.Refunds.Delete";
            public const string Submit = "POS.Refunds.Submit";
            public const string Approve = "POS.Refunds.Approve";
            public const string Reject = "POS.Refunds.Reject";
            public const string Process = "POS.Refunds.Process";
            public const string Cancel = "POS.Refunds.Cancel";
            public const string QuickRefund = "POS.Refunds.QuickRefund";
            public const string ViewSummary = "POS.Refunds.ViewSummary";
            public const string Export = "POS.Refunds.Export";
        }

        public static class Reservations
        {
            public const string View = "POS.Reservations.View";
            public const string Create = "POS.Reservations.Create";
            public const string Edit = "POS.Reservations.Edit";
            public const string Delete = "POS.Reservations.Delete";
            public const string Cancel = "POS.Reservations.Cancel";
            public const string Confirm = "POS.Reservations.Confirm";
        }

        public static class Sales
        {
            public const string View = "POS.Sales.View";
            public const string Create = "POS.Sales.Create";
            public const string Edit = "POS.Sales.Edit";
            public const string Void = "POS.Sales.Void";
            public const string Refund = "POS.Sales.Refund";
            public const string ApplyDiscount = "POS.Sales.ApplyDiscount";
            public const string ViewPricing = "POS.Sales.ViewPricing";
            public const string Export = "POS.Sales.Export";
        }

        public static class SalesChannels
        {
            public const string View = "POS.SalesChannels.View";
            public const string Create = "POS.SalesChannels.Create";
            public const string Edit = "POS.SalesChannels.Edit";
            public const string Delete = "POS.SalesChannels.Delete";
        }

        public static class Shifts
        {
            public const string View = "POS.Shifts.View";
            public const string Create = "POS.Shifts.Create";
            public const string Edit = "POS.Shifts.Edit";
            public const string Delete = "POS.Shifts.Delete";
            public const string CloseOut = "POS.Shifts.CloseOut";
            public const string ViewReports = "POS.Shifts.ViewReports";
        }

        public static class SplitChecks
        {
            public const string View = "POS.SplitChecks.View";
            public const string Create = "POS.SplitChecks.Create";
            public const string Edit = "POS.SplitChecks.Edit";
            public const string Delete = "POS.SplitChecks.Delete";
            public const string Combine = "POS.SplitChecks.Combine";
        }

        public static class TableSections
        {
            public const string View = "POS.TableSections.View";
            public const string Create = "POS.TableSections.Create";
            public const string Edit = "POS.TableSections.Edit";
            public const string Delete = "POS.TableSections.Delete";
        }

        public static class Tables
        {
            public const string View = "POS.Tables.View";
            public const string Create = "POS.Tables.Create";
            public const string Edit = "POS.Tables.Edit";
            public const string Delete = "POS.Tables.Delete";
            public const string ManageStatus = "POS.Tables.ManageStatus";
            public const string ManageReservations = "POS.Tables.ManageReservations";
        }

        public static class Tips
        {
            public const string View = "POS.Tips.View";
            public const string Create = "POS.Tips.Create";
            public const string Edit = "POS.Tips.Edit";
            public const string Delete = "POS.Tips.Delete";
            public const string ManagePools = "POS.Tips.ManagePools";
            public const string Distribute = "POS.Tips.Distribute";
            public const string ViewReports = "POS.Tips.ViewReports";
        }
    }

    /// <summary>
    /// Permission management permissions
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// These values sit directly on Permissions with no further nesting, so their key is
        /// "Permissions". "Users.ManagePermissions" and "Roles.AssignPermissions" group under their
        /// own modules instead, since only the first segment counts.
        /// </summary>
        public const string View = "Permissions.View";
        public const string Manage = "Permissions.Manage";
        public const string ViewAuditTrail = "Permissions.ViewAuditTrail";
    }

    /// <summary>
    /// Reports module permissions
    /// </summary>
    public static class Reports
    {
        /// <summary>
        /// Reports mixes its own constants with nested classes. GetPermissionsFromClass reads these
        /// four fields first, then recurses into Financial, Inventory and Sales, and every value
        /// found shares the "Reports" key.
        /// </summary>
        public const string View = "Reports.View";
        public const string Export = "Reports.Export";
        public const string Schedule = "Reports.Schedule";
        public const string Share = "Reports.Share";

        public static class Financial
        {
            public const string View = "Reports.Financial.View";
            public const string Export = "Reports.Financial.Export";
            public const string ViewProfitLoss = "Reports.Financial.ViewProfitLoss";
            public const string ViewRevenue = "Reports.Financial.ViewRevenue";
            public const string ViewExpenses = "Reports.Financial.ViewExpenses";
        }

        /// <summary>
        /// Within Reports, the bare name Inventory refers to this nested class rather than the
        /// top-level PermissionConstants.Inventory. Code inside Reports that needs the top-level
        /// class must qualify it.
        /// </summary>
        public static class Inventory
        {
            public const string View = "Reports.Inventory.View";
            public const string Export = "Reports.Inventory.Export";
            public const string ViewStockValuation = "Reports.Inventory.ViewStockValuation";
            public const string ViewStockLevel = "Reports.Inventory.ViewStockLevel";
            public const string ViewLowStock = "Reports.Inventory.ViewLowStock";
            public const string ViewInventoryAging = "Reports.Inventory.ViewInventoryAging";
            public const string ViewInventoryMovement = "Reports.Inventory.ViewInventoryMovement";
            public const string ViewInventoryTurnover = "Reports.Inventory.ViewInventoryTurnover";
            public const string ViewPurchaseOrderStatus = "Reports.Inventory.ViewPurchaseOrderStatus";
            public const string ViewStockTransactionHistory = "Reports.Inventory.ViewStockTransactionHistory";
        }

        public static class Sales
        {
            public const string View = "Reports.Sales.View";
            public const string Export = "Reports.Sales.Export";
            public const string ViewDailySummary = "Reports.Sales.ViewDailySummary";
            public const string ViewMonthlySummary = "Reports.Sales.ViewMonthlySummary";
            public const string ViewByProduct = "Reports.Sales.ViewByProduct";
            public const string ViewByCategory = "Reports.Sales.ViewByCategory";
            public const string ViewByCustomer = "Reports.Sales.ViewByCustomer";
            public const string ViewByCashier = "Reports.Sales.ViewByCashier";
        }
    }

    /// <summary>
    /// Roles module permissions
    /// </summary>
    public static class Roles
    {
        /// <summary>
        /// Roles values have exactly one dot, so Split yields two parts, and only "Roles" is used
        /// as the key.
        /// </summary>
        public const string View = "Roles.View";
        public const string Create = "Roles.Create";
        public const string Edit = "Roles.Edit";
        public const string Delete = "Roles.Delete";
        public const string AssignPermissions = "Roles.AssignPermissions";
        public const string ViewPermissions = "Roles.ViewPermissions";
    }

    /// <summary>
    /// Settings permissions
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Settings holds only nested classes, and its values group under "Settings". They stay
        /// separate from "TenantSettings.*", "CRM.Settings.*" and "System.ManageSettings", because
        /// grouping compares the whole first segment, not a substring.
        /// </summary>
        public static class Company
        {
            public const string View = "Settings.Company.View";
            public const string Edit = "Settings.Company.Edit";
            public const string ManageBranding = "Settings.Company.ManageBranding";
        }

        public static class Notifications
        {
            public const string View = "Settings.Notifications.View";
            public const string Edit = "Settings.Notifications.Edit";
            public const string ManagePreferences = "Settings.Notifications.ManagePreferences";
        }

        public static class Profile
        {
            public const string View = "Settings.Profile.View";
            public const string Edit = "Settings.Profile.Edit";
            public const string ChangePassword = "Settings.Profile.ChangePassword";
        }

        public static class Security
        {
            public const string View = "Settings.Security.View";
            public const string Edit = "Settings.Security.Edit";
            public const string ManageTwoFactor = "Settings.Security.ManageTwoFactor";
            public const string ViewLoginHistory = "Settings.Security.ViewLoginHistory";
        }
    }

    /// <summary>
    /// System permissions
    /// </summary>
    public static class System
    {
        /// <summary>
        /// This nested class is named System, which is why GetPermissionsFromClass writes
        /// global::System.Reflection. Any new code inside PermissionConstants that names a member
        /// of the System namespace needs the same global:: form.
        /// </summary>
        public const string ViewLogs = "System.ViewLogs";
        public const string ManageSettings = "System.ManageSettings";
        public const string ManageIntegrations = "System.ManageIntegrations";
        public const string ViewAuditTrail = "System.ViewAuditTrail";
        public const string ManageBackups = "System.ManageBackups";
        public const string ViewHealthChecks = "System.ViewHealthChecks";
        public const string ManageCache = "System.ManageCache";
        public const string ViewMetrics = "System.ViewMetrics";
    }

    /// <summary>
    /// Tenant settings permissions
    /// </summary>
    public static class TenantSettings
    {
        /// <summary>
        /// TenantSettings pairs a View and an Edit value for each settings area. Its first segment
        /// "TenantSettings" forms its own group, separate from both "Settings" and "Tenants".
        /// </summary>
        public const string View = "TenantSettings.View";
        public const string Edit = "TenantSettings.Edit";
        public const string ViewGeneral = "TenantSettings.ViewGeneral";
        public const string EditGeneral = "TenantSettings.EditGeneral";
        public const string ViewPos = "TenantSettings.ViewPos";
        public const string EditPos = "TenantSettings.EditPos";
        public const string ViewCrm = "TenantSettings.ViewCrm";
        public const string EditCrm = "TenantSettings.EditCrm";
        public const string ViewFinance = "TenantSettings.ViewFinance";
        public const string EditFinance = "TenantSettings.EditFinance";
        public const string ViewInventory = "TenantSettings.ViewInventory";
        public const string EditInventory = "TenantSettings.EditInventory";
        public const string ViewOrderingWeb = "TenantSettings.ViewOrderingWeb";
        public const string EditOrderingWeb = "TenantSettings.EditOrderingWeb";
    }

    /// <summary>
    /// Tenant management permissions
    /// </summary>
    public static class Tenants
    {
        /// <summary>
        /// Tenants values group under "Tenants". This is a different key from "TenantSettings"
        /// because grouping matches the full first segment exactly.
        /// </summary>
        public const string View = "Tenants.View";
        public const string Create = "Tenants.Create";
        public const string Edit = "Tenants.Edit";
        public const string Delete = "Tenants.Delete";
        public const string ManageUsers = "Tenants.ManageUsers";
        public const string ManageSettings = "Tenants.ManageSettings";
        public const string ViewAuditTrail = "Tenants.ViewAuditTrail";
        public const string SupportAccess = "Tenants.SupportAccess";
    }

    /// <summary>
    /// Users module permissions
    /// </summary>
    public static class Users
    {
        /// <summary>
        /// Users.ViewAuditTrail differs from Permissions.ViewAuditTrail, System.ViewAuditTrail and
        /// Tenants.ViewAuditTrail only by its prefix. Distinct keeps all four, and each lands in
        /// its own module group.
        /// </summary>
        public const string View = "Users.View";
        public const string Create = "Users.Create";
        public const string Edit = "Users.Edit";
        public const string Delete = "Users.Delete";
        public const string ManageRoles = "Users.ManageRoles";
        public const string ManagePermissions = "Users.ManagePermissions";
        public const string ResetPassword = "Users.ResetPassword";
        public const string Activate = "Users.Activate";
        public const string Deactivate = "Users.Deactivate";
        public const string ViewAuditTrail = "Users.ViewAuditTrail";
        public const string Export = "Users.Export";
    }

    /// <summary>
    /// CRM module permissions
    /// </summary>
    public static class CRM
    {
        /// <summary>
        /// CRM declares only nested classes, and every value starts with "CRM.". All of them,
        /// including the report and settings entries, group under the single "CRM" key.
        /// </summary>
        public static class Campaigns
        {
            public const string View = "CRM.Campaigns.View";
            public const string Create = "CRM.Campaigns.Create";
            public const string Edit = "CRM.Campaigns.Edit";
            public const string Delete = "CRM.Campaigns.Delete";
            public const string Activate = "CRM.Campaigns.Activate";
            public const string Pause = "CRM.Campaigns.Pause";
            public const string Cancel = "CRM.Campaigns.Cancel";
            public const string ViewRecipients = "CRM.Campaigns.ViewRecipients";
            public const string ViewPerformance = "CRM.Campaigns.ViewPerformance";
            public const string SendTestMessage = "CRM.Campaigns.SendTestMessage";
        }

        /// <summary>
        /// As with PosReports, the class is named CrmReports but the values read "CRM.Reports.".
        /// That text is what appears in both the flat and the grouped results.
        /// </summary>
        public static class CrmReports
        {
            public const string ViewCustomerReport = "CRM.Reports.ViewCustomerReport";
            public const string ViewLoyaltyReport = "CRM.Reports.ViewLoyaltyReport";
            public const string ViewCampaignReport = "CRM.Reports.ViewCampaignReport";
            public const string ViewFeedbackReport = "CRM.Reports.ViewFeedbackReport";
            public const string ViewSegmentReport = "CRM.Reports.ViewSegmentReport";
            public const string Export = "CRM.Reports.Export";
        }

        public static class Communications
        {
            public const string View = "CRM.Communications.View";
            public const string SendSMS = "CRM.Communications.SendSMS";
            public const string SendEmail = "CRM.Communications.SendEmail";
            public const string SendWhatsApp = "CRM.Communications.SendWhatsApp";
            public const string SendPushNotification = "CRM.Communications.SendPushNotification";
            public const string ViewTemplates = "CRM.Communications.ViewTemplates";
            public const string ManageTemplates = "CRM.Communications.ManageTemplates";
            public const string ViewHistory = "CRM.Communications.ViewHistory";
        }

        public static class CustomerInsights
        {
            public const string View = "CRM.CustomerInsights.View";
            public const string ViewOrderHistory = "CRM.CustomerInsights.ViewOrderHistory";
            public const string ViewPreferences = "CRM.CustomerInsights.ViewPreferences";
            public const string EditPreferences = "CRM.CustomerInsights.EditPreferences";
            public const string ViewSegmentation = "CRM.CustomerInsights.ViewSegmentation";
            public const string ManageTags = "CRM.CustomerInsights.ManageTags";
            public const string ViewNotes = "CRM.CustomerInsights.ViewNotes";
            public const string ManageNotes = "CRM.CustomerInsights.ManageNotes";
            public const string ManageConsent = "CRM.CustomerInsights.ManageConsent";
        }

        public static class Dashboard
        {
            public const string View = "CRM.Dashboard.View";
            public const string ViewAnalytics = "CRM.Dashboard.ViewAnalytics";
            public const string ViewSegmentMetrics = "CRM.Dashboard.ViewSegmentMetrics";
            public const string Export = "CRM.Dashboard.Export";
        }

        public static class Feedback
        {
            public const string View = "CRM.Feedback.View";
            public const string ViewResponses = "CRM.Feedback.ViewResponses";
            public const string RespondToFeedback = "CRM.Feedback.RespondToFeedback";
            public const string CreateRequest = "CRM.Feedback.CreateRequest";
            public const string ManageQRCodes = "CRM.Feedback.ManageQRCodes";
            public const string ViewAnalytics = "CRM.Feedback.ViewAnalytics";
            public const string Export = "CRM.Feedback.Export";
        }

        public static class Loyalty
        {
            public const string View = "CRM.Loyalty.View";
            public const string ViewPointsBalance = "CRM.Loyalty.ViewPointsBalance";
            public const string AdjustPoints = "CRM.Loyalty.AdjustPoints";
            public const string ViewTransactions = "CRM.Loyalty.ViewTransactions";
            public const string ManageExpirySettings = "CRM.Loyalty.ManageExpirySettings";
        }

        /// <summary>
        /// MealPlans values follow the same three-segment form, so they sort among the other CRM
        /// entries by their second segment, "MealPlans".
        /// </summary>
        public static class MealPlans
        {
            public const string View = "CRM.MealPlans.View";
            public const string Create = "CRM.MealPlans.Create";
            public const string Edit = "CRM.MealPlans.Edit";
            public const string Delete = "CRM.MealPlans.Delete";
            public const string Sell = "CRM.MealPlans.Sell";
            public const string ViewSubscriptions = "CRM.MealPlans.ViewSubscriptions";
            public const string CancelSubscription = "CRM.MealPlans.CancelSubscription";
            public const string ServeMeals = "CRM.MealPlans.ServeMeals";
        }

        public static class Promotions
        {
            public const string View = "CRM.Promotions.View";
            public const string Create = "CRM.Promotions.Create";
            public const string Edit = "CRM.Promotions.Edit";
            public const string Delete = "CRM.Promotions.Delete";
            public const string Activate = "CRM.Promotions.Activate";
            public const string Deactivate = "CRM.Promotions.Deactivate";
            public const string ViewUsage = "CRM.Promotions.ViewUsage";
        }

        public static class Rewards
        {
            public const string View = "CRM.Rewards.View";
            public const string Create = "CRM.Rewards.Create";
            public const string Edit = "CRM.Rewards.Edit";
            public const string Delete = "CRM.Rewards.Delete";
            public const string Activate = "CRM.Rewards.Activate";
            public const string Deactivate = "CRM.Rewards.Deactivate";
            public const string ViewRedemptions = "CRM.Rewards.ViewRedemptions";
            public const string ProcessRedemption = "CRM.Rewards.ProcessRedemption";
        }

        public static class Segments
        {
            public const string View = "CRM.Segments.View";
            public const string Create = "CRM.Segments.Create";
            public const string Edit = "CRM.Segments.Edit";
            public const string Delete = "CRM.Segments.Delete";
            public const string ManageRules = "CRM.Segments.ManageRules";
            public const string RunSegmentation = "CRM.Segments.RunSegmentation";
        }

        /// <summary>
        /// Inside CRM this class hides the top-level Settings class. Its values stay separate from
        /// the top-level "Settings.*" entries because their first segment is "CRM".
        /// </summary>
        public static class Settings
        {
            public const string View = "CRM.Settings.View";
            public const string Edit = "CRM.Settings.Edit";
            public const string ManageLoyaltySettings = "CRM.Settings.ManageLoyaltySettings";
            public const string ManageTerminology = "CRM.Settings.ManageTerminology";
            public const string ManageMessageTemplates = "CRM.Settings.ManageMessageTemplates";
            public const string ViewSubscription = "CRM.Settings.ViewSubscription";
        }
    }
}
