using System.Collections.Generic;
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// Every duty the Inventory module defines. Codes are <c>Inventory.*</c>
/// strings.
///
/// Each duty carries the permissions its workflow needs - for example
/// <see cref="AdjustStock"/> can view stock and record the movement an
/// adjustment produces - so the workflow works as one grant.
///
/// The maker-checker split is explicit. Someone who raises an adjustment or a
/// supplier return is not who approves it, and someone who records a supplier
/// bill is not who pays it: a control that one person can satisfy alone is
/// not a control.
/// </summary>
public static class InventoryDuties
{
    // -- Working the stock itself --------------------------------------------

    public const string ViewStock = "Inventory.ViewStock";
    /// <summary>
    /// Booking goods in. Approval of the receipt is under ApproveStockChanges, never here.
    /// </summary>
    public const string ReceiveStock = "Inventory.ReceiveStock";
    /// <summary>
    /// Counting may submit a count but not approve, reject or post it.
    /// </summary>
    public const string CountStock = "Inventory.CountStock";
    /// <summary>
    /// Adjusting carries no approval permission, so an adjustment still needs a second person to
    /// sign it off.
    /// </summary>
    public const string AdjustStock = "Inventory.AdjustStock";
    /// <summary>
    /// Onboarding only. The constant sits with the working-stock codes, but its sort order of 110
    /// puts it after the reports duty in the list.
    /// </summary>
    public const string DeclareOpeningStock = "Inventory.DeclareOpeningStock";
    /// <summary>
    /// Moving stock. ApproveTransfers sits with ApproveStockChanges, so the mover is not the one
    /// who approves.
    /// </summary>
    public const string TransferStock = "Inventory.TransferStock";
    /// <summary>
    /// Reservations hold stock without moving it, so this duty has no Stock.Adjust or
    /// Stock.Transfer.
    /// </summary>
    public const string ManageReservations = "Inventory.ManageReservations";
    /// <summary>
    /// The maker half of returns: raise, submit and ship. Approve, reject, complete and delete
    /// belong to ApproveStockChanges.
    /// </summary>
    public const string HandleSupplierReturns = "Inventory.HandleSupplierReturns";
    /// <summary>
    /// The maker half of purchasing. Approve, cancel and delete sit in ApprovePurchaseOrders.
    /// </summary>
    public const string RaisePurchaseOrders = "Inventory.RaisePurchaseOrders";
    /// <summary>
    /// Records and posts bills but cannot pay them. Pay sits only in PaySupplierBills.
    /// </summary>
    public const string ManageSupplierBills = "Inventory.ManageSupplierBills";
    /// <summary>
    /// Reporting only. It grants exports across several areas but no create, edit or approve
    /// permission.
    /// </summary>
    public const string ViewInventoryReports = "Inventory.ViewInventoryReports";

    // -- Maker-checker splits ------------------------------------------------

    public const string ApproveStockChanges = "Inventory.ApproveStockChanges";
    /// <summary>
    /// The checker for RaisePurchaseOrders. Granting both to one person undoes the split.
    /// </summary>
    public const string ApprovePurchaseOrders = "Inventory.ApprovePurchaseOrders";
    /// <summary>
    /// The checker for ManageSupplierBills. SupplierBills.Pay appears in no other duty in this
    /// file.
    /// </summary>
    public const string PaySupplierBills = "Inventory.PaySupplierBills";

    // -- Administration ------------------------------------------------------

    public const string ManageProducts = "Inventory.ManageProducts";
    /// <summary>
    /// Kept apart from ManageProducts, so a user can edit a product without seeing or changing what
    /// it costs or sells for.
    /// </summary>
    public const string ManageProductCosts = "Inventory.ManageProductCosts";
    /// <summary>
    /// Carries the supplier contact permissions. Other duties carry only Suppliers.View.
    /// </summary>
    public const string ManageSuppliers = "Inventory.ManageSuppliers";
    /// <summary>
    /// SetDefault lives only here, because the default warehouse affects every duty that picks a
    /// warehouse.
    /// </summary>
    public const string ManageWarehouses = "Inventory.ManageWarehouses";
    /// <summary>
    /// Units and conversions go together, because a unit is of little use without its conversions.
    /// </summary>
    public const string ManageUnitsOfMeasure = "Inventory.ManageUnitsOfMeasure";
    /// <summary>
    /// Includes sending low-stock and expiry alerts, not just configuring them.
    /// </summary>
    public const string ManageStockAlerts = "Inventory.ManageStockAlerts";
    /// <summary>
    /// Only this duty can set a batch's quality status. ReceiveStock can create batches but never
    /// edit them.
    /// </summary>
    public const string ManageBatches = "Inventory.ManageBatches";
    /// <summary>
    /// Like Finance settings, this reuses TenantSettings permissions rather than Inventory.* ones.
    /// </summary>
    public const string ManageInventorySettings = "Inventory.ManageInventorySettings";

    /// <summary>
    /// Sort orders are grouped in ranges: 100s for working the stock, 120s for checkers, 140s for
    /// administration. A new duty should go in its group's range. Permission codes repeat across
    /// duties, such as Inventory.Stock.View, so whatever merges grants must tolerate duplicates.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } = new[]
    {
        // -- Working the stock ----------------------------------------------

        // The read-only foundation.
        new DutyDefinition(
            Code: ViewStock,
            Description: "View Stock",
            Summary: "Read-only visibility of stock levels, movements and alerts.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 100,
            PermissionCodes: new[]
            {
                "Inventory.Dashboard.View",
                "Inventory.Stock.View",
                "Inventory.Stock.ViewMovements",
                "Inventory.StockMovements.View",
                "Inventory.Batches.View",
                "Inventory.Batches.ViewExpiring",
                "Inventory.StockAlerts.View",
                "Inventory.Products.View",
            }),

        // Stock arriving. Booking goods in is a recorded event, so the person
        // allowed to approve it is somebody else.
        new DutyDefinition(
            Code: ReceiveStock,
            Description: "Receive Stock",
            Summary: "Book goods in against a purchase order or as a direct receipt. Cannot approve their own receipt.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 101,
            PermissionCodes: new[]
            {
                "Inventory.GoodsReceivedNotes.View",
                "Inventory.GoodsReceivedNotes.Create",
                "Inventory.GoodsReceivedNotes.Edit",
                "Inventory.GoodsReceivedNotes.Submit",
                "Inventory.GoodsReceivedNotes.Print",
                "Inventory.DirectReceipts.View",
                "Inventory.DirectReceipts.Create",
                "Inventory.DirectReceipts.Edit",
                "Inventory.DirectReceipts.Submit",
                "Inventory.DirectReceipts.Print",
                // Deliver against an approved purchase order. Receiving is also
                // a writer of that order's delivery state, so it needs both.
                "Inventory.PurchaseOrders.View",
                "Inventory.PurchaseOrders.Receive",
                // Receiving incoming goods produces a batch for each delivery,
                // so the person doing it needs the batch duties in reach.
                "Inventory.Batches.View",
                "Inventory.Batches.Create",
                // Receiving implies viewing the stock the goods land in.
                "Inventory.Stock.View",
            }),

        new DutyDefinition(
            Code: CountStock,
            Description: "Count Stock",
            Summary: "Run cycle and physical counts and submit them for approval.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 102,
            PermissionCodes: new[]
            {
                "Inventory.StockCounts.View",
                "Inventory.StockCounts.Create",
                "Inventory.StockCounts.Edit",
                "Inventory.StockCounts.Start",
                "Inventory.StockCounts.RecordCount",
                "Inventory.StockCounts.Submit",
                // Counting records what was seen, not what moved, so it may read
                // the stock and record a count but does not move stock.
                "Inventory.Stock.View",
                "Inventory.Stock.Count",
            }),

        new DutyDefinition(
            Code: AdjustStock,
            Description: "Adjust Stock",
            Summary: "Write stock up or down outside a count. Approval is a separate duty.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 103,
            PermissionCodes: new[]
            {
                "Inventory.Stock.View",
                "Inventory.Stock.Adjust",
                "Inventory.Stock.ViewMovements",
                "Inventory.StockMovements.View",
                "Inventory.StockMovements.Create",
                "Inventory.StockMovements.Edit",
                "Inventory.StockMovements.Delete",
            }),

        new DutyDefinition(
            Code: TransferStock,
            Description: "Transfer Stock",
            Summary: "Move stock between warehouses and branches.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 104,
            PermissionCodes: new[]
            {
                "Inventory.Stock.View",
                "Inventory.Stock.Transfer",
                "Inventory.StockMovements.View",
                "Inventory.StockMovements.Create",
                // A transfer names a destination warehouse, so choosing one
                // needs the warehouse list.
                "Inventory.Warehouses.View",
            }),

        new DutyDefinition(
            Code: ManageReservations,
            Description: "Manage Stock Reservations",
            Summary: "Hold stock against future demand, then release or consume it.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 105,
            PermissionCodes: new[]
            {
                "Inventory.StockReservations.View",
                "Inventory.StockReservations.Create",
                "Inventory.StockReservations.Edit",
                "Inventory.StockReservations.Delete",
                "Inventory.StockReservations.Release",
                "Inventory.StockReservations.Consume",
                "Inventory.StockReservations.Cancel",
                "Inventory.StockReservations.Extend",
                "Inventory.StockReservations.Export",
            }),

        new DutyDefinition(
            Code: HandleSupplierReturns,
            Description: "Handle Supplier Returns",
            Summary: "Raise and ship returns to suppliers. Approval is separate.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 106,
            PermissionCodes: new[]
            {
                "Inventory.SupplierReturns.View",
                "Inventory.SupplierReturns.Create",
                "Inventory.SupplierReturns.Edit",
                "Inventory.SupplierReturns.Submit",
                "Inventory.SupplierReturns.Ship",
                // Returns are raised against a supplier, so the duty reaches
                // the supplier list.
                "Inventory.Suppliers.View",
            }),

        new DutyDefinition(
            Code: RaisePurchaseOrders,
            Description: "Raise Purchase Orders",
            Summary: "Create and edit purchase orders. Approving them is a separate duty.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 107,
            PermissionCodes: new[]
            {
                "Inventory.PurchaseOrders.View",
                "Inventory.PurchaseOrders.Create",
                "Inventory.PurchaseOrders.Edit",
                // Reading the order's money, not changing it: the money is part
                // of what an order being edited shows.
                "Inventory.PurchaseOrders.ViewPricing",
                "Inventory.PurchaseOrders.Export",
                // Choosing a supplier and the line items needs both directories.
                "Inventory.Suppliers.View",
                "Inventory.Products.View",
            }),

        new DutyDefinition(
            Code: ManageSupplierBills,
            Description: "Manage Supplier Bills",
            Summary: "Record what is owed to suppliers and post bills. Paying them is a separate duty.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 108,
            PermissionCodes: new[]
            {
                "Inventory.SupplierBills.View",
                "Inventory.SupplierBills.Create",
                "Inventory.SupplierBills.Edit",
                "Inventory.SupplierBills.Post",
                "Inventory.SupplierBills.Delete",
                "Inventory.SupplierBills.Export",
                "Inventory.Suppliers.View",
            }),

        new DutyDefinition(
            Code: ViewInventoryReports,
            Description: "View Inventory Reports",
            Summary: "Stock valuation, ageing, turnover and movement reporting.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 109,
            PermissionCodes: new[]
            {
                "Inventory.Dashboard.ViewMetrics",
                "Inventory.Dashboard.Export",
                "Dashboard.ViewInventoryMetrics",
                "Inventory.StockCounts.Export",
                "Inventory.StockMovements.Export",
                "Inventory.SupplierReturns.Export",
                // The report library's own split permissions.
                "Reports.Inventory.View",
                "Reports.Inventory.Export",
                "Reports.Inventory.ViewStockValuation",
                "Reports.Inventory.ViewStockLevel",
                "Reports.Inventory.ViewLowStock",
                "Reports.Inventory.ViewInventoryAging",
                "Reports.Inventory.ViewInventoryMovement",
                "Reports.Inventory.ViewInventoryTurnover",
                "Reports.Inventory.ViewPurchaseOrderStatus",
                "Reports.Inventory.ViewStockTransactionHistory",
            }),

        new DutyDefinition(
            Code: DeclareOpeningStock,
            Description: "Declare Opening Stock",
            Summary: "Record what was already on hand when the tenant started tracking a warehouse, and what it was worth. Onboarding work, not day-to-day: stock arriving from a supplier is a goods received note.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 110,
            PermissionCodes: new[]
            {
                "Inventory.Stock.View",
                "Inventory.OpeningStock.View",
                "Inventory.OpeningStock.Create",
                "Inventory.OpeningStock.Edit",
                "Inventory.OpeningStock.Delete",
                "Inventory.OpeningStock.Post",
                "Inventory.OpeningStock.Cancel",
                "Inventory.OpeningStock.Reverse",
            }),

        // -- Maker-checker splits -------------------------------------------

        new DutyDefinition(
            Code: ApproveStockChanges,
            Description: "Approve Stock Changes",
            Summary: "Sign off adjustments, counts, receipts and returns raised by others.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 120,
            PermissionCodes: new[]
            {
                // Reviewing the work that is being signed off.
                "Inventory.StockCounts.View",
                "Inventory.GoodsReceivedNotes.View",
                "Inventory.DirectReceipts.View",
                "Inventory.SupplierReturns.View",
                // Approving adjustments and transfers raised by others.
                "Inventory.Stock.ApproveAdjustments",
                "Inventory.Stock.ApproveTransfers",
                "Inventory.StockCounts.Approve",
                // A submitted count may be rejected, not only approved. Without
                // Reject an approver could never return a count they did not
                // want to take into the ledger.
                "Inventory.StockCounts.Reject",
                // Approving a count and posting it are separate steps.
                "Inventory.StockCounts.Post",
                // Discarding a count no longer wanted.
                "Inventory.StockCounts.Cancel",
                "Inventory.GoodsReceivedNotes.Approve",
                "Inventory.GoodsReceivedNotes.Post",
                // Sending a receipt back for correction, or discarding it,
                // must be grantable to the same person who may sign it off.
                "Inventory.GoodsReceivedNotes.Reject",
                "Inventory.GoodsReceivedNotes.Cancel",
                // A direct receipt is a stock movement with no purchase order
                // in front of it, which makes it the easiest way to put stock
                // on the shelf without authorisation.
                "Inventory.DirectReceipts.Approve",
                "Inventory.DirectReceipts.Post",
                "Inventory.DirectReceipts.Reject",
                "Inventory.DirectReceipts.Cancel",
                "Inventory.SupplierReturns.Approve",
                "Inventory.SupplierReturns.Reject",
                "Inventory.SupplierReturns.Complete",
                "Inventory.SupplierReturns.Cancel",
                "Inventory.SupplierReturns.Delete",
                // Deleting counts and receipts belongs to the approver rather
                // than to the person who made them, so that rejected work can
                // be thrown away by whoever reviewed it.
                "Inventory.StockCounts.Delete",
                "Inventory.GoodsReceivedNotes.Delete",
                "Inventory.DirectReceipts.Delete",
            }),

        new DutyDefinition(
            Code: ApprovePurchaseOrders,
            Description: "Approve Purchase Orders",
            Summary: "Authorise and cancel purchase orders raised by others.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 121,
            PermissionCodes: new[]
            {
                "Inventory.PurchaseOrders.View",
                "Inventory.PurchaseOrders.Approve",
                "Inventory.PurchaseOrders.Cancel",
                // Removing a rejected order from the list belongs with the
                // approver.
                "Inventory.PurchaseOrders.Delete",
                // Approving a cost change requires being able to read it.
                "Inventory.PurchaseOrders.ViewPricing",
            }),

        // Held apart from Inventory.ManageSupplierBills deliberately: whoever
        // records a bill is the person likeliest to think it should be paid,
        // and the convention is two people, not one.
        new DutyDefinition(
            Code: PaySupplierBills,
            Description: "Pay Supplier Bills",
            Summary: "Settle what is owed. Held apart from recording bills so one person cannot both create and pay a liability.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 122,
            PermissionCodes: new[]
            {
                "Inventory.SupplierBills.View",
                "Inventory.SupplierBills.Pay",
                // Paying a bill needs to see the payment against the direct
                // receipts it settles.
                "Inventory.DirectReceipts.ViewPayment",
            }),

        // -- Administration --------------------------------------------------

        new DutyDefinition(
            Code: ManageProducts,
            Description: "Manage Products",
            Summary: "Create and edit products and their categories. Costs and prices are separate.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 140,
            PermissionCodes: new[]
            {
                "Inventory.Products.View",
                "Inventory.Products.Create",
                "Inventory.Products.Edit",
                "Inventory.Products.Delete",
                "Inventory.Products.Import",
                "Inventory.Products.Export",
                "Inventory.Categories.View",
                "Inventory.Categories.Create",
                "Inventory.Categories.Edit",
                "Inventory.Categories.Delete",
                "Inventory.Categories.ManageHierarchy",
            }),

        new DutyDefinition(
            Code: ManageProductCosts,
            Description: "Manage Product Costs and Prices",
            Summary: "See and change what products cost and sell for. Separate from editing the product itself.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 141,
            PermissionCodes: new[]
            {
                "Inventory.Products.ViewCost",
                "Inventory.Products.EditCost",
                "Inventory.Products.ViewPricing",
                "Inventory.Products.EditPricing",
            }),

        new DutyDefinition(
            Code: ManageSuppliers,
            Description: "Manage Suppliers",
            Summary: "Maintain the supplier list and their contacts.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 142,
            PermissionCodes: new[]
            {
                "Inventory.Suppliers.View",
                "Inventory.Suppliers.Create",
                "Inventory.Suppliers.Edit",
                "Inventory.Suppliers.Delete",
                "Inventory.Suppliers.ViewContactInfo",
                "Inventory.Suppliers.ManageContacts",
            }),

        new DutyDefinition(
            Code: ManageWarehouses,
            Description: "Manage Warehouses",
            Summary: "Define warehouses and storage locations.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 143,
            PermissionCodes: new[]
            {
                "Inventory.Warehouses.View",
                "Inventory.Warehouses.Create",
                "Inventory.Warehouses.Edit",
                "Inventory.Warehouses.Delete",
                "Inventory.Warehouses.SetDefault",
                "Inventory.Warehouses.ManageLocations",
            }),

        new DutyDefinition(
            Code: ManageUnitsOfMeasure,
            Description: "Manage Units of Measure",
            Summary: "Define units and the conversions between them.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 144,
            PermissionCodes: new[]
            {
                "Inventory.UnitOfMeasures.View",
                "Inventory.UnitOfMeasures.Create",
                "Inventory.UnitOfMeasures.Edit",
                "Inventory.UnitOfMeasures.Delete",
                "Inventory.UnitOfMeasureConversions.View",
                "Inventory.UnitOfMeasureConversions.Create",
                "Inventory.UnitOfMeasureConversions.Edit",
                "Inventory.UnitOfMeasureConversions.Delete",
            }),

        new DutyDefinition(
            Code: ManageStockAlerts,
            Description: "Manage Stock Alerts",
            Summary: "Configure reorder thresholds and expiry warnings, and clear raised alerts.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 145,
            PermissionCodes: new[]
            {
                "Inventory.StockAlerts.View",
                "Inventory.StockAlerts.ViewHistory",
                "Inventory.StockAlerts.Configure",
                "Inventory.StockAlerts.Resolve",
                "Inventory.StockAlerts.SendLowStock",
                "Inventory.StockAlerts.SendExpiry",
            }),

        new DutyDefinition(
            Code: ManageBatches,
            Description: "Manage Batches",
            Summary: "Maintain lot and batch records including quality status.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 146,
            PermissionCodes: new[]
            {
                "Inventory.Batches.View",
                "Inventory.Batches.Create",
                "Inventory.Batches.Edit",
                "Inventory.Batches.Delete",
                "Inventory.Batches.SetQualityStatus",
                "Inventory.Batches.ViewExpiring",
                "Inventory.Batches.Export",
            }),

        new DutyDefinition(
            Code: ManageInventorySettings,
            Description: "Manage Inventory Settings",
            Summary: "Tenant-wide inventory configuration such as costing method and approval thresholds.",
            ModuleCode: ModuleCode.Inventory,
            SortOrder: 147,
            PermissionCodes: new[]
            {
                "TenantSettings.ViewInventory",
                "TenantSettings.EditInventory",
            }),
    };
}
