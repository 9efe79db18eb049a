/*
 * Carries an update to inventory settings, with DataAnnotations constraints on the bounded fields.
 * The Range and MaxLength attributes take effect only when a validator runs over the object, such
 * as ASP.NET Core model binding or Validator.TryValidateObject; assigning properties in code
 * bypasses them. The numeric options are integer codes whose meanings this type does not define.
 * The initializers supply values whenever a property is missing from the payload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelbeRa.Shared.Models.Inventory.Settings
{
    public class UpdateInventorySettingsRequest
    {
        /// <summary>
        /// Has no attribute, so a null or empty value passes validation.
        /// </summary>
        public string? TenantId { get; set; }
        public bool RequireApprovalForAllCounts { get; set; }

        // Alert Recipients
        [MaxLength(500, ErrorMessage = "Recipients must not exceed 500 characters")]
        public string? LowStockAlertRecipients { get; set; }

        /// <summary>
        /// MaxLength counts the characters of the whole string, so all recipients listed together
        /// share the 500-character limit; a null value passes.
        /// </summary>
        [MaxLength(500, ErrorMessage = "Recipients must not exceed 500 characters")]
        public string? ExpiryAlertRecipients { get; set; }

        // Costing
        public bool AutoRecalculateRecipeCosts { get; set; }

        /// <summary>
        /// Range bounds are inclusive: 0, 1 and 2 pass, and the int default of 0 is already valid.
        /// </summary>
        [Range(0, 2, ErrorMessage = "Stock-out behaviour must be between 0 and 2")]
        public int StockOutBehaviour { get; set; }

        // Purchase Approval
        public bool RequirePurchaseOrderApproval { get; set; }
        /// <summary>
        /// No initializer, so these approval flags default to false when omitted.
        /// </summary>
        public bool RequireGrnApproval { get; set; }

        /// <summary>
        /// The inclusive range is 1 to 3, so the plain int default of 0 would fail; the initializer
        /// makes an omitted value still validate.
        /// </summary>
        [Range(1, 3, ErrorMessage = "Stock count mode must be between 1 and 3")]
        public int StockCountMode { get; set; } = 3; // Default: Combined

        [Range(1, 3, ErrorMessage = "Stock count visibility must be between 1 and 3")]
        public int StockCountVisibility { get; set; } = 3; // Default: HideAll

        /// <summary>
        /// Both 0 and 100 themselves pass; the default sits inside that range.
        /// </summary>
        [Range(0, 100, ErrorMessage = "Variance threshold must be between 0 and 100")]
        public decimal VarianceAutoApproveThreshold { get; set; } = 5.0m;

        [Range(1, 720, ErrorMessage = "Reservation expiry hours must be between 1 and 720 (30 days)")]
        public int ReservationExpiryHours { get; set; } = 24;

        /// <summary>
        /// These three flags default to true, so a payload that omits them turns them on.
        /// </summary>
        public bool AutoReleaseExpiredReservations { get; set; } = true;
        public bool StockReservationEnabled { get; set; } = true;
        public bool LowStockAlertEnabled { get; set; } = true;

        /// <summary>
        /// Uses the same 1 to 3 code range as ExpiryAlertFrequency, but starts at 1 where that one
        /// starts at 2.
        /// </summary>
        [Range(1, 3, ErrorMessage = "Alert frequency must be between 1 and 3")]
        public int LowStockAlertFrequency { get; set; } = 1; // Real-time

        [Range(1, 168, ErrorMessage = "Cooldown hours must be between 1 and 168 (7 days)")]
        public int LowStockAlertCooldownHours { get; set; } = 24;

        public bool ExpiryAlertEnabled { get; set; } = true;

        /// <summary>
        /// No attribute ties this to ExpiryAlertCriticalDays. A request with 30 alert days and 60
        /// critical days passes, because each value is checked only against its own range.
        /// </summary>
        [Range(1, 365, ErrorMessage = "Expiry alert days must be between 1 and 365")]
        public int ExpiryAlertDays { get; set; } = 30;

        [Range(1, 90, ErrorMessage = "Critical expiry days must be between 1 and 90")]
        public int ExpiryAlertCriticalDays { get; set; } = 7;

        [Range(1, 3, ErrorMessage = "Alert frequency must be between 1 and 3")]
        public int ExpiryAlertFrequency { get; set; } = 2; // Daily

        /// <summary>
        /// The default of 3 is the top of the 1 to 3 range.
        /// </summary>
        [Range(1, 3, ErrorMessage = "Cost update method must be between 1 and 3")]
        public int CostUpdateMethod { get; set; } = 3; // Weighted average

        /// <summary>
        /// These flags default to true when omitted, unlike the uninitialised bools above, which
        /// default to false.
        /// </summary>
        public bool TrackLastPurchasePrice { get; set; } = true;
        public bool RestrictProducedGoodsPurchase { get; set; } = true;
        public bool SupplierReturnRequiresApproval { get; set; } = true;
        public bool CustomerReturnRequiresApproval { get; set; } = true;

        /// <summary>
        /// Inclusive 1 to 365 days; the default of 30 is inside the range.
        /// </summary>
        [Range(1, 365, ErrorMessage = "Return authorization valid days must be between 1 and 365")]
        public int ReturnAuthorizationValidDays { get; set; } = 30;

        /// <summary>
        /// Plain flags with no validation; both default to true when omitted.
        /// </summary>
        public bool ShowPriceDetailsInGrnPrint { get; set; } = true;
        public bool AutoCreateBillOnDirectReceipt { get; set; } = true;
    }
}
