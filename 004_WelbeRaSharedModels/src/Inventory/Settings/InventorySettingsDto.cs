using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.Settings
{
    /// <summary>
    /// Per-tenant settings. The int modes each travel with a Display string, which is the only
    /// readable form of the value here.
    /// </summary>
    public class InventorySettingsDto
    {
        public Guid Id { get; set; }
        public string TenantId { get; set; } = null!;

        // ── Stock Count & Variance ────────────────────────
        public int StockCountMode { get; set; }
        public string StockCountModeDisplay { get; set; } = null!;
        public int StockCountVisibility { get; set; }
        public string StockCountVisibilityDisplay { get; set; } = null!;
        /// <summary>
        /// Compared against variance to decide approval; the unit is not set on this contract.
        /// </summary>
        public decimal VarianceAutoApproveThreshold { get; set; }
        public bool RequireApprovalForAllCounts { get; set; }

        // ── Operational Controls ──────────────────────────
        public int ReservationExpiryHours { get; set; }
        public bool AutoReleaseExpiredReservations { get; set; }
        public bool StockReservationEnabled { get; set; }

        // ── Low Stock Alerts ──────────────────────────────
        public bool LowStockAlertEnabled { get; set; }
        public int LowStockAlertFrequency { get; set; }
        public string LowStockAlertFrequencyDisplay { get; set; } = null!;
        public string? LowStockAlertRecipients { get; set; }
        public int LowStockAlertCooldownHours { get; set; }

        // ── Expiry Alerts ─────────────────────────────────
        public bool ExpiryAlertEnabled { get; set; }
        public int ExpiryAlertDays { get; set; }
        /// <summary>
        /// Sits alongside ExpiryAlertDays; nothing here requires it to be smaller.
        /// </summary>
        public int ExpiryAlertCriticalDays { get; set; }
        public int ExpiryAlertFrequency { get; set; }
        public string ExpiryAlertFrequencyDisplay { get; set; } = null!;
        public string? ExpiryAlertRecipients { get; set; }

        // ── Valuation & COGS ──────────────────────────────
        public int CostUpdateMethod { get; set; }
        public string CostUpdateMethodDisplay { get; set; } = null!;
        public bool TrackLastPurchasePrice { get; set; }
        public bool AutoRecalculateRecipeCosts { get; set; }

        // ── Production / Manufacturing ────────────────────
        // RestrictProducedGoodsPurchase — when true (default),
        // PRODUCED ProductStorageParameters are excluded from the
        // purchase GRN product picker. Keeps manufactured catalogue
        // entries from being mistakenly billed as purchases when a
        // BillOfMaterial covers the same product. Finished-goods
        // warehouses that hold both bought-and-resold items and
        // manufactured components can turn this off.
        public bool RestrictProducedGoodsPurchase { get; set; }

        // ── Stock Issue Behaviour ─────────────────────────
        // Controls whether Issue (stock-out) is allowed to take
        // AvailableQuantity.Quantity below zero in an
        // AvailableQuantity row. When true, Quantity may go
        // negative to record physical stock (drainage, etc.).
        public int StockOutBehaviour { get; set; }
        public string StockOutBehaviourDisplay { get; set; } = null!;

        // ── Returns ───────────────────────────────────────
        public bool SupplierReturnRequiresApproval { get; set; }
        public bool CustomerReturnRequiresApproval { get; set; }
        public int ReturnAuthorizationValidDays { get; set; }
        public bool RequirePurchaseOrderApproval { get; set; }
        public bool RequireGrnApproval { get; set; }

        /// <summary>
        /// When true (default), the GRN thermal / dot-matrix print templates
        /// show UnitPrice, LineTotal and the TotalAmount summary footer. When
        /// false, those columns and the totals line are omitted — useful for
        /// warehouses handing the GRN to a counter operator who shouldn't see
        /// per-line cost. Header, line numbers, description, quantity, UOM
        /// and Bill No are unaffected.
        /// </summary>
        public bool ShowPriceDetailsInGrnPrint { get; set; } = true;

        /// <summary>
        /// When true (default), submitting a GoodsReceipt with InspectionRequired=false
        /// automatically creates a draft PurchaseBill (in the accounting module) if one
        /// does not already exist for that PO. Finance can still edit/delete the draft.
        /// Turn off to require an explicit "Generate Bill" click for every receipt.
        /// </summary>
        public bool AutoCreateBillOnDirectReceipt { get; set; } = true;


        // ── Meta ──────────────────────────────────────────
        public DateTime CreatedOn { get; set; }
        public DateTime? LastModifiedOn { get; set; }
    }
}
