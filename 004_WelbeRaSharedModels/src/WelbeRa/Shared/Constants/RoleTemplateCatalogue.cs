/*
 * Defines the predefined role templates as string code constants plus one static list, All, that
 * pairs each code with a display name, description, owning module, display order, duty strings and
 * two flags. The 25 constants and the 25 entries in All match one to one. ByCode finds an entry by
 * scanning All with an exact, case-sensitive ordinal comparison and throws for anything else.
 * RoleTemplateDefinition is the record each entry builds, and its flags default to branch-scoped
 * and not all-duties, so only entries that pass other values differ. Entries are grouped by module
 * in DisplayOrder bands 1–3, 10–20, 30–32, 40–44, 50–51 and 60.
 */
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// The system's "predefined roles": each has a fixed set of duties and a default display name.
/// They are a convenience shortcut over assembling equivalent custom Duties by hand.
///
/// <para>
/// Modelled as a static class with compile-time constants rather than an
/// <c>enum : string</c>: an enum cannot carry the per-template list of Duty Codes,
/// and the duty set has to live somewhere the application can read without a database round-trip.
/// Keeping both in one place means a template can never drift out of sync with what it actually
/// grants.
/// </para>
///
/// <para>
/// Template code strings are NOT duty codes — they identify roles, not permissions, and live in
/// a separate namespace from the duty catalogue.
/// </para>
/// </summary>
public static class RoleTemplateCatalogue
{
    // Core templates.
    public const string TenantAdmin = "TENANT_ADMIN";
    /// <summary>
    /// Its entry grants only Core.SelfService and sets IsBranchScoped to true explicitly, which
    /// matches the record default. PosCaller ends up with the same single duty, so the two differ
    /// only in Module (null versus Pos), DisplayOrder (2 versus 19), name and description.
    /// </summary>
    public const string BasicStaff = "BASIC_STAFF";
    /// <summary>
    /// Its entry spans modules: Core.SelfService plus six dashboard or reporting duties drawn from
    /// Core, Pos, Inventory, Crm and Finance, with Module left null and IsBranchScoped false.
    /// ByCode must receive exactly "REPORT_VIEWER". Because the match is ordinal, "report_viewer"
    /// fails and throws ArgumentOutOfRangeException.
    /// </summary>
    public const string ReportViewer = "REPORT_VIEWER";

    // POS templates.
    public const string PosBranchManager = "POS_BRANCH_MANAGER";
    /// <summary>
    /// Its entry holds 11 duties, all taken from the branch manager's 19. It drops
    /// Core.ViewReports, Core.ManageUsers, Pos.OpenCloseDay, Pos.SuperviseStaff,
    /// Pos.ManageOverridePins, Pos.ManageTables, Pos.ManageKitchenStations and the Messaging duty,
    /// but keeps Pos.ApproveExceptions.
    /// </summary>
    public const string PosAssistantManager = "POS_ASSISTANT_MANAGER";
    /// <summary>
    /// Seven duties, each also held by the assistant manager. Compared with that entry it lacks
    /// Core.ViewDashboard, Pos.ApproveExceptions, Pos.HandleOnlineOrders and Pos.ViewSalesReports,
    /// and the missing approval duty is what the description's escalation rests on.
    /// </summary>
    public const string PosShiftLead = "POS_SHIFT_LEAD";
    /// <summary>
    /// Two duties, Core.SelfService and Pos.HandleCash. The counter-staff entry is this set plus
    /// Pos.TakeOrders. The waiter entry is the reverse split, with Pos.TakeOrders and
    /// Pos.WaitTables but no Pos.HandleCash.
    /// </summary>
    public const string PosCashier = "POS_CASHIER";
    /// <summary>
    /// Declared before PosHost and PosCounterStaff, yet its entry has DisplayOrder 15, after
    /// counter staff at 14. The order of these constants has no effect in this code; only the
    /// DisplayOrder values in All rank the templates.
    /// </summary>
    public const string PosWaiter = "POS_WAITER";
    /// <summary>
    /// Beyond self-service its entry grants Pos.WaitTables alone, which is the waiter's set minus
    /// Pos.TakeOrders, so both ordering and till duties are absent. It sits at DisplayOrder 16.
    /// </summary>
    public const string PosHost = "POS_HOST";
    /// <summary>
    /// Declared after PosHost but placed in All at DisplayOrder 14, between cashier (13) and waiter
    /// (15). Its three duties combine the cashier's Pos.HandleCash with Pos.TakeOrders.
    /// </summary>
    public const string PosCounterStaff = "POS_COUNTER_STAFF";
    /// <summary>
    /// Pos.RunKitchen is listed in this entry and in no other entry of All, the branch manager's
    /// included. Its only other duty is Core.SelfService.
    /// </summary>
    public const string PosKitchenStaff = "POS_KITCHEN_STAFF";
    /// <summary>
    /// Pos.TakePhoneOrders appears only here, while Pos.HandleOnlineOrders is shared with the
    /// branch and assistant manager entries. The entry includes neither Pos.TakeOrders nor
    /// Pos.HandleCash.
    /// </summary>
    public const string PosCallCenter = "POS_CALL_CENTER";
    /// <summary>
    /// Its entry lists only Core.SelfService, the same duty set as BasicStaff. It keeps Module Pos
    /// and the default IsBranchScoped of true.
    /// </summary>
    public const string PosCaller = "POS_CALLER";
    /// <summary>
    /// It is the only POS entry with IsBranchScoped false and the only entry anywhere that lists
    /// Core.ManageBranches. Its 15 duties mix Core and Pos codes under Module Pos, so nothing here
    /// ties a duty's prefix to the template's Module.
    /// </summary>
    public const string PosOperationsManager = "POS_OPERATIONS_MANAGER";

    // Delivery templates.
    public const string DeliveryDispatcher = "DELIVERY_DISPATCHER";
    /// <summary>
    /// Gets Delivery.DriveDeliveries, which no other entry lists, and not the dispatcher's
    /// Delivery.RunDeliveries. Like the dispatcher, it keeps the default branch scope.
    /// </summary>
    public const string DeliveryRider = "DELIVERY_RIDER";
    /// <summary>
    /// Its four duties are the dispatcher's three plus Delivery.ManageConfig. Unlike the other two
    /// delivery entries, it sets IsBranchScoped false.
    /// </summary>
    public const string DeliveryManager = "DELIVERY_MANAGER";

    // Inventory templates.
    public const string InventoryManager = "INV_MANAGER";
    /// <summary>
    /// The code string uses an INV_ prefix rather than the constant's spelled-out name, so
    /// ByCode("INVENTORY_MANAGER") throws and passing the constant avoids that. The entry holds 24
    /// duties, including both inventory approval duties and Inventory.ManageSupplierBills, but not
    /// Inventory.PaySupplierBills, which only the Accountant entry lists.
    /// </summary>
    public const string WarehouseOperator = "INV_WAREHOUSE_OPERATOR";
    /// <summary>
    /// Six duties covering receiving, counting, transfers and batches.
    /// Inventory.ApproveStockChanges is absent here, and among shown entries only the inventory
    /// manager holds it. The entry is branch-scoped by default.
    /// </summary>
    public const string InventoryClerk = "INV_CLERK";
    /// <summary>
    /// Five duties. It can count, adjust stock and manage reservations, but holds neither
    /// Inventory.ReceiveStock nor Inventory.TransferStock, which the warehouse operator has. Like
    /// the other inventory code strings, its code uses the INV_ prefix.
    /// </summary>
    public const string InventoryViewer = "INV_VIEWER";
    /// <summary>
    /// Declared after InventoryViewer yet ordered before it (43 versus 44). Its seven duties
    /// include Inventory.RaisePurchaseOrders and Inventory.ManageSupplierBills but neither
    /// Inventory.ApprovePurchaseOrders nor Inventory.PaySupplierBills. Raising, approving and
    /// paying therefore sit with this entry, the inventory manager and the accountant respectively.
    /// </summary>
    public const string PurchasingOfficer = "INV_PURCHASING_OFFICER";

    // CRM templates.
    public const string CrmManager = "CRM_MANAGER";
    /// <summary>
    /// Its five duties all appear in the CRM manager's 22. It keeps serving customers, redemptions,
    /// meal-plan sales and feedback replies, and leaves out campaigns, promotions, segments,
    /// settings and every Messaging duty. Unlike the manager, it is branch-scoped by default.
    /// </summary>
    public const string CrmOperator = "CRM_OPERATOR";

    // Finance templates.
    public const string Accountant = "FIN_ACCOUNTANT";

    /// <summary>
    /// Structured lookup by template code. An unknown code throws rather than returning null —
    /// deliberately, so a code that fails to round-trip back to a known template is not silently
    /// treated as a missing template.
    /// </summary>
    public static RoleTemplateDefinition ByCode(string code) =>
        All.FirstOrDefault(t => string.Equals(t.Code, code, StringComparison.Ordinal))
        ?? throw new ArgumentOutOfRangeException(nameof(code), code, "Unknown role template code");

    /// <summary>
    /// Every predefined role, with the duty identifiers each one grants.
    /// </summary>
    public static IReadOnlyList<RoleTemplateDefinition> All { get; } =
    [
        new(
            Code: TenantAdmin,
            DefaultName: "Administrator",
            Description: "Full access to everything the business has subscribed to.",
            Module: null,
            DisplayOrder: 1,
            Duties: [], // grants everything via the wildcard below rather than each duty by name
            IsBranchScoped: false,
            IncludesAllDuties: true),

        new(
            Code: BasicStaff,
            DefaultName: "Basic Staff",
            Description: "Clock in and out and manage your own profile. Nothing else.",
            Module: null,
            DisplayOrder: 2,
            Duties: ["Core.SelfService"],
            IsBranchScoped: true),

        new(
            Code: ReportViewer,
            DefaultName: "Report Viewer",
            Description: "Read-only access to reporting across whichever modules the business has.",
            Module: null,
            DisplayOrder: 3,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Pos.ViewSalesReports",
                "Inventory.ViewInventoryReports",
                "Crm.ViewCrmReports",
                "Finance.ViewFinancialReports",
            ],
            IsBranchScoped: false),

        // --- POS ---

        new(
            Code: PosBranchManager,
            DefaultName: "Branch Manager",
            Description: "Runs a branch: full floor operations, approvals, staff and day control.",
            Module: ModuleCode.Pos,
            DisplayOrder: 10,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Core.ManageUsers",
                "Pos.TakeOrders",
                "Pos.HandleCash",
                "Pos.CorrectSales",
                "Pos.ApproveExceptions",
                "Pos.WaitTables",
                "Pos.HandleOnlineOrders",
                "Pos.ManageShift",
                "Pos.OpenCloseDay",
                "Pos.ReconcileDrawer",
                "Pos.SuperviseStaff",
                "Pos.ViewSalesReports",
                "Pos.ManageOverridePins",
                "Pos.ManageTables",
                "Pos.ManageKitchenStations",
                "Messaging.ManageCustomerNotifications",
            ]),

        new(
            Code: PosAssistantManager,
            DefaultName: "Assistant Manager",
            Description: "Deputises for the branch manager: approvals and shift control, but not staff administration.",
            Module: ModuleCode.Pos,
            DisplayOrder: 11,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Pos.TakeOrders",
                "Pos.HandleCash",
                "Pos.CorrectSales",
                "Pos.ApproveExceptions",
                "Pos.WaitTables",
                "Pos.HandleOnlineOrders",
                "Pos.ManageShift",
                "Pos.ReconcileDrawer",
                "Pos.ViewSalesReports",
            ]),

        new(
            Code: PosShiftLead,
            DefaultName: "Shift Lead",
            Description: "Senior floor staff: can correct sales and close down a shift, but escalates approvals upward.",
            Module: ModuleCode.Pos,
            DisplayOrder: 12,
            Duties:
            [
                "Core.SelfService",
                "Pos.TakeOrders",
                "Pos.HandleCash",
                "Pos.CorrectSales",
                "Pos.WaitTables",
                "Pos.ManageShift",
                "Pos.ReconcileDrawer",
            ]),

        new(
            Code: PosCashier,
            DefaultName: "Cashier",
            Description: "Takes payment and operates the drawer.",
            Module: ModuleCode.Pos,
            DisplayOrder: 13,
            Duties: ["Core.SelfService", "Pos.HandleCash"]),

        new(
            Code: PosCounterStaff,
            DefaultName: "Counter Staff",
            Description: "Takes the order and the payment — typical for counter service.",
            Module: ModuleCode.Pos,
            DisplayOrder: 14,
            Duties: ["Core.SelfService", "Pos.TakeOrders", "Pos.HandleCash"]),

        new(
            Code: PosWaiter,
            DefaultName: "Waiter/Server",
            Description: "Takes orders and serves tables. Cannot take payment.",
            Module: ModuleCode.Pos,
            DisplayOrder: 15,
            Duties: ["Core.SelfService", "Pos.TakeOrders", "Pos.WaitTables"]),

        new(
            Code: PosHost,
            DefaultName: "Host/Hostess",
            Description: "Seats guests and manages reservations. No ordering, no till.",
            Module: ModuleCode.Pos,
            DisplayOrder: 16,
            Duties: ["Core.SelfService", "Pos.WaitTables"]),

        new(
            Code: PosKitchenStaff,
            DefaultName: "Kitchen Staff",
            Description: "Works the kitchen display only. No access to orders at the till or the cash drawer.",
            Module: ModuleCode.Pos,
            DisplayOrder: 17,
            Duties: ["Core.SelfService", "Pos.RunKitchen"]),

        new(
            Code: PosCallCenter,
            DefaultName: "Call Center",
            Description: "Takes phone and online orders. No floor or till access.",
            Module: ModuleCode.Pos,
            DisplayOrder: 18,
            Duties: ["Core.SelfService", "Pos.TakePhoneOrders", "Pos.HandleOnlineOrders"]),

        new(
            Code: PosCaller,
            DefaultName: "Caller",
            // Deliberately minimal: the role exists so the job can be rostered and reported on,
            // not to grant system access.
            Description: "Brings customers in from the street. Deliberately minimal — the role exists so the job can be rostered and reported on, not to grant system access.",
            Module: ModuleCode.Pos,
            DisplayOrder: 19,
            Duties: ["Core.SelfService"]),

        new(
            Code: PosOperationsManager,
            DefaultName: "Operations Manager",
            // Head-office role, not branch-scoped: configuration only, no floor or till work.
            Description: "Head-office role that owns the menu, pricing and branch setup across the business. No till, no floor — configuration only.",
            Module: ModuleCode.Pos,
            DisplayOrder: 20,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Pos.ManageMenu",
                "Pos.ManagePricing",
                "Pos.ManageRecipes",
                "Pos.ManageTables",
                "Core.ManageBranches",
                "Pos.ManagePrinting",
                "Pos.ManagePaymentMethods",
                "Pos.ManageKitchenStations",
                "Pos.ManageCustomers",
                "Pos.ManagePosSettings",
                "Pos.ManageStorefront",
                "Pos.ViewSalesReports",
            ],
            IsBranchScoped: false),

        // --- Delivery ---

        new(
            Code: DeliveryDispatcher,
            DefaultName: "Delivery Dispatcher",
            Description: "Assigns riders and tracks deliveries from the branch.",
            Module: ModuleCode.Delivery,
            DisplayOrder: 30,
            Duties: ["Core.SelfService", "Core.ViewDashboard", "Delivery.RunDeliveries"]),

        new(
            Code: DeliveryRider,
            DefaultName: "Delivery Rider",
            Description: "Sees their own drops and updates status. No dispatch, no till, no cash drawer.",
            Module: ModuleCode.Delivery,
            DisplayOrder: 31,
            Duties: ["Core.SelfService", "Delivery.DriveDeliveries"]),

        new(
            Code: DeliveryManager,
            DefaultName: "Delivery Manager",
            Description: "Owns delivery setup: zones, pricing and the rider roster.",
            Module: ModuleCode.Delivery,
            DisplayOrder: 32,
            Duties: ["Core.SelfService", "Core.ViewDashboard", "Delivery.RunDeliveries", "Delivery.ManageConfig"],
            IsBranchScoped: false),

        // --- Inventory ---

        new(
            Code: InventoryManager,
            DefaultName: "Inventory Manager",
            Description: "Runs inventory end to end, including approvals. Cannot pay supplier bills — that stays with finance.",
            Module: ModuleCode.Inventory,
            DisplayOrder: 40,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Inventory.ViewStock",
                "Inventory.ReceiveStock",
                "Inventory.CountStock",
                "Inventory.AdjustStock",
                "Inventory.DeclareOpeningStock",
                "Inventory.TransferStock",
                "Inventory.ManageReservations",
                "Inventory.HandleSupplierReturns",
                "Inventory.RaisePurchaseOrders",
                "Inventory.ApproveStockChanges",
                "Inventory.ApprovePurchaseOrders",
                "Inventory.ManageSupplierBills",
                "Inventory.ViewInventoryReports",
                "Inventory.ManageProducts",
                "Inventory.ManageProductCosts",
                "Inventory.ManageSuppliers",
                "Inventory.ManageWarehouses",
                "Inventory.ManageUnitsOfMeasure",
                "Inventory.ManageStockAlerts",
                "Inventory.ManageBatches",
                "Inventory.ManageInventorySettings",
            ],
            IsBranchScoped: false),

        new(
            Code: WarehouseOperator,
            DefaultName: "Warehouse Operator",
            Description: "Day-to-day warehouse work: receiving, counting, transfers. Cannot approve their own work.",
            Module: ModuleCode.Inventory,
            DisplayOrder: 41,
            Duties:
            [
                "Core.SelfService",
                "Inventory.ViewStock",
                "Inventory.ReceiveStock",
                "Inventory.CountStock",
                "Inventory.TransferStock",
                "Inventory.ManageBatches",
            ]),

        new(
            Code: InventoryClerk,
            DefaultName: "Inventory Clerk",
            Description: "Counts and adjusts stock at branch level.",
            Module: ModuleCode.Inventory,
            DisplayOrder: 42,
            Duties:
            [
                "Core.SelfService",
                "Inventory.ViewStock",
                "Inventory.CountStock",
                "Inventory.AdjustStock",
                "Inventory.ManageReservations",
            ]),

        new(
            Code: PurchasingOfficer,
            DefaultName: "Purchasing Officer",
            Description: "Raises purchase orders and manages suppliers. Cannot approve their own orders or pay the bills.",
            Module: ModuleCode.Inventory,
            DisplayOrder: 43,
            Duties:
            [
                "Core.SelfService",
                "Inventory.ViewStock",
                "Inventory.RaisePurchaseOrders",
                "Inventory.ManageSuppliers",
                "Inventory.ManageSupplierBills",
                "Inventory.HandleSupplierReturns",
                "Inventory.ViewInventoryReports",
            ],
            IsBranchScoped: false),

        new(
            Code: InventoryViewer,
            DefaultName: "Inventory Viewer",
            Description: "Read-only stock visibility and reporting.",
            Module: ModuleCode.Inventory,
            DisplayOrder: 44,
            Duties: ["Core.SelfService", "Inventory.ViewStock", "Inventory.ViewInventoryReports"]),

        // --- CRM ---

        new(
            Code: CrmManager,
            DefaultName: "CRM Manager",
            Description: "Owns loyalty, campaigns, promotions and customer engagement.",
            Module: ModuleCode.Crm,
            DisplayOrder: 50,
            IsBranchScoped: false,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Crm.ServeCustomers",
                "Crm.ProcessRedemptions",
                "Crm.AdjustLoyaltyPoints",
                "Crm.RespondToFeedback",
                "Crm.ManageCustomerInsights",
                "Crm.ManageSegments",
                "Crm.ManageRewards",
                "Crm.SellMealPlans",
                "Crm.ManageMealPlans",
                "Crm.ManageCampaigns",
                "Crm.ManagePromotions",
                "Crm.ManageFeedbackProgram",
                "Crm.SendCommunications",
                "Crm.ManageCommunicationTemplates",
                "Crm.ManageCrmSettings",
                "Crm.ViewCrmReports",
                "Messaging.ManageWhatsAppConnection",
                "Messaging.ManageMessageTemplates",
                "Messaging.ManageCustomerNotifications",
            ]),

        new(
            Code: CrmOperator,
            DefaultName: "CRM Operator",
            Description: "Handles loyalty enquiries, redemptions and feedback replies. No campaign or promotion control.",
            Module: ModuleCode.Crm,
            DisplayOrder: 51,
            Duties:
            [
                "Core.SelfService",
                "Crm.ServeCustomers",
                "Crm.ProcessRedemptions",
                "Crm.SellMealPlans",
                "Crm.RespondToFeedback",
            ]),

        // --- Finance ---

        new(
            Code: Accountant,
            DefaultName: "Accountant",
            Description: "Financial reporting and settling supplier bills. Deliberately cannot raise purchase orders or record the bills they pay.",
            Module: ModuleCode.Finance,
            DisplayOrder: 60,
            IsBranchScoped: false,
            Duties:
            [
                "Core.SelfService",
                "Core.ViewDashboard",
                "Core.ViewReports",
                "Finance.ViewFinancialReports",
                "Finance.ManageFinanceSettings",
                "Inventory.PaySupplierBills",
            ]),
    ];
}

/// <summary>
/// One predefined role. Immutable, like a DTO — the catalogue is static data, not
/// something edited at runtime.
/// </summary>
public sealed record RoleTemplateDefinition(
    string Code,
    string DefaultName,
    string Description,
    ModuleCode? Module,
    int DisplayOrder,
    IReadOnlyList<string> Duties,
    bool IsBranchScoped = true,
    bool IncludesAllDuties = false);
