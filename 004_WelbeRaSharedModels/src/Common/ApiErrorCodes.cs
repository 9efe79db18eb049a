/*
 * Holds the fixed strings an API error response carries in its error field, so the server and its
 * clients match the same values. Generic codes sit at the top level. Module codes sit in nested
 * static classes, and each value there starts with its module's prefix (CRM_, FIN_, INV_,
 * MESSAGING_, POS_), so no module value can equal a generic one or another module's. Every value
 * is its member name in upper snake case behind that prefix. The class carries strings only: the
 * HTTP status noted beside a code is not attached to it, so the code that raises the error must
 * pick the status itself.
 */
namespace WelbeRa.Shared.Models.Common;

/// <summary>
/// Well-known values for ApiErrorResponse.error (see docs/api-guidelines.md).
/// The error field is normative: clients switch on it, so these strings are stable API.
/// </summary>
public static class ApiErrorCodes
{
    /// <summary>
    /// As const fields, these values are copied into each calling assembly at compile time. A
    /// changed value reaches a caller only after that caller is rebuilt, and any client still
    /// matching the old string stops matching.
    /// </summary>
    public const string ValidationError = "VALIDATION_ERROR";          // 400 — field validation failed
    /// <summary>
    /// A client that matches only NOT_FOUND will not catch module codes such as FIN_BILL_NOT_FOUND
    /// or FIN_CREDIT_NOTE_NOT_FOUND, because each is a separate string.
    /// </summary>
    public const string NotFound = "NOT_FOUND";                        // 404 — resource not found
    public const string Unauthorized = "UNAUTHORIZED";                 // 401 — no/invalid token
    public const string Forbidden = "FORBIDDEN";                       // 403 — authenticated, no permission
    /// <summary>
    /// VALIDATION_ERROR and BAD_REQUEST share status 400 in the notes, so a client tells a field
    /// failure from a malformed argument only through this string.
    /// </summary>
    public const string BadRequest = "BAD_REQUEST";                    // 400 — malformed / invalid argument
    /// <summary>
    /// Six top-level codes are noted as 409: CONFLICT, DUPLICATE_KEY, FOREIGN_KEY_VIOLATION,
    /// CONCURRENCY_ERROR, CASH_DRAWER_NOT_OPEN and TENANT_INACTIVE. The status alone cannot say
    /// which of the six occurred, so clients must read the string.
    /// </summary>
    public const string Conflict = "CONFLICT";                         // 409 — general state conflict
    public const string DuplicateKey = "DUPLICATE_KEY";                // 409 — unique constraint
    public const string ForeignKeyViolation = "FOREIGN_KEY_VIOLATION"; // 409 — referenced row missing
    public const string ConcurrencyError = "CONCURRENCY_ERROR";        // 409 — stale write (generated from DbUpdateConcurrencyException)
    public const string RateLimitExceeded = "RATE_LIMIT_EXCEEDED";     // 429
    /// <summary>
    /// The two branch codes carry different statuses in the notes, 400 and 403. Only the first
    /// points at a missing header, so clients cannot treat them as one case.
    /// </summary>
    public const string BranchSelectionRequired = "BRANCH_SELECTION_REQUIRED"; // 400 — X-Branch-Id header required
    public const string NoBranchAssigned = "NO_BRANCH_ASSIGNED";       // 403 — user has no branch assignment
    /// <summary>
    /// This drawer code is generic and unprefixed, while Pos.CashDrawerAlreadyOpen and
    /// Finance.PaymentCashDrawerUnavailable are module codes. A client handling drawer state has to
    /// match all three strings separately.
    /// </summary>
    public const string CashDrawerNotOpen = "CASH_DRAWER_NOT_OPEN";    // 409 — cash-drawer-linked op without an open drawer
    public const string TenantInactive = "TENANT_INACTIVE";            // 409 — tenant is not Active (suspended/expired)
    /// <summary>
    /// INTERNAL_ERROR and DATABASE_ERROR are both noted as 500, and the second narrows the cause to
    /// persistence. SERVICE_UNAVAILABLE is the only top-level code noted with 503.
    /// </summary>
    public const string InternalError = "INTERNAL_ERROR";              // 500
    public const string ServiceUnavailable = "SERVICE_UNAVAILABLE";    // 503
    public const string DatabaseError = "DATABASE_ERROR";              // 500 — EF Core persistence failure

    /// <summary>
    /// CRM module codes (docs/modules/crm/erp-integration-plan.md §7.3). Specific codes keep
    /// controller-raised conflicts distinct from the generic state codes above.
    /// </summary>
    public static class Crm
    {
        /// <summary>
        /// The nested class only scopes member names in C#. The CRM_ text inside each value is what
        /// keeps these strings from equalling another module's.
        /// </summary>
        public const string CampaignNotDraft = "CRM_CAMPAIGN_NOT_DRAFT";
        public const string CampaignNotActive = "CRM_CAMPAIGN_NOT_ACTIVE";
        public const string CampaignNotActivatable = "CRM_CAMPAIGN_NOT_ACTIVATABLE";
        public const string CampaignNotPaused = "CRM_CAMPAIGN_NOT_PAUSED";
        /// <summary>
        /// The redemption codes and InsufficientLoyaltyPoints are separate values, so a client can
        /// tell which check refused the operation without parsing message text.
        /// </summary>
        public const string RedemptionApplied = "CRM_REDEMPTION_APPLIED";
        public const string SubscriptionEndDateNotLater = "CRM_SUBSCRIPTION_END_DATE_NOT_LATER";
        public const string RedemptionNotPending = "CRM_REDEMPTION_NOT_PENDING";
        public const string RedemptionExpired = "CRM_REDEMPTION_EXPIRED";
        public const string InsufficientLoyaltyPoints = "CRM_INSUFFICIENT_LOYALTY_POINTS";
        public const string MealPlanNoMeals = "CRM_MEAL_PLAN_NO_MEALS";
        /// <summary>
        /// The meal-plan subscription codes (not pending, cancelled, not deletable, not active,
        /// overlap) are each a separate string, and a handler for one does not catch the others.
        /// </summary>
        public const string MealPlanSubscriptionNotPending = "CRM_MEAL_PLAN_SUBSCRIPTION_NOT_PENDING";
        public const string MealPlanSubscriptionCancelled = "CRM_MEAL_PLAN_SUBSCRIPTION_CANCELLED";
        public const string MealPlanSubscriptionNotDeletable = "CRM_MEAL_PLAN_SUBSCRIPTION_NOT_DELETABLE";
        public const string MealPlanSubscriptionNotActive = "CRM_MEAL_PLAN_SUBSCRIPTION_NOT_ACTIVE";
        public const string MealPlanOutsidePeriod = "CRM_MEAL_PLAN_OUTSIDE_PERIOD";
        public const string MealPlanMealNotIncluded = "CRM_MEAL_PLAN_MEAL_NOT_INCLUDED";
        public const string MealPlanMealAlreadyServed = "CRM_MEAL_PLAN_MEAL_ALREADY_SERVED";
        public const string MealPlanSubscriptionOverlap = "CRM_MEAL_PLAN_SUBSCRIPTION_OVERLAP";
        /// <summary>
        /// MEAL_PLAN_MEAL_NOT_INCLUDED and MEAL_PLAN_DELIVERY_MEAL_NOT_INCLUDED differ only by the
        /// DELIVERY_ segment. A client testing with EndsWith("MEAL_NOT_INCLUDED") matches both, so
        /// compare whole values.
        /// </summary>
        public const string MealPlanDeliveryMealNotIncluded = "CRM_MEAL_PLAN_DELIVERY_MEAL_NOT_INCLUDED";
        public const string MealPlanDeliveryAddressRequired = "CRM_MEAL_PLAN_DELIVERY_ADDRESS_REQUIRED";
        public const string MealPlanDeliveryFeeWithoutDelivery = "CRM_MEAL_PLAN_DELIVERY_FEE_WITHOUT_DELIVERY";
    }

    /// <summary>
    /// Finance module codes (docs/modules/finance/README.md §8). Specific codes keep
    /// controller-raised conflicts distinct from the generic state codes above.
    /// </summary>
    public static class Finance
    {
        /// <summary>
        /// The FIN_ prefix keeps these apart from codes in other modules with similar wording. For
        /// example, FIN_INVOICE_ALREADY_PAID and POS_ORDER_ALREADY_PAID never compare equal.
        /// </summary>
        public const string JournalEntryUnbalanced = "FIN_JOURNAL_ENTRY_UNBALANCED";
        public const string JournalEntryEmpty = "FIN_JOURNAL_ENTRY_EMPTY";
        public const string JournalEntryNotDraft = "FIN_JOURNAL_ENTRY_NOT_DRAFT";
        public const string JournalEntryNotPosted = "FIN_JOURNAL_ENTRY_NOT_POSTED";
        /// <summary>
        /// The three JOURNAL_ENTRY_ALREADY_* values differ only in their last word, so posted,
        /// reversed and voided are told apart only by comparing the full value.
        /// </summary>
        public const string JournalEntryAlreadyPosted = "FIN_JOURNAL_ENTRY_ALREADY_POSTED";
        public const string JournalEntryAlreadyReversed = "FIN_JOURNAL_ENTRY_ALREADY_REVERSED";
        public const string JournalEntryAlreadyVoided = "FIN_JOURNAL_ENTRY_ALREADY_VOIDED";
        /// <summary>
        /// The bill and invoice codes share the suffixes POSTED, NOT_POSTED, ALREADY_PAID, EMPTY
        /// and HAS_PAYMENTS. Only the BILL_ or INVOICE_ segment shows the document kind. For
        /// example, EndsWith("_POSTED") matches FIN_BILL_POSTED, FIN_BILL_NOT_POSTED and both
        /// invoice forms.
        /// </summary>
        public const string BillPosted = "FIN_BILL_POSTED";
        public const string BillNotPosted = "FIN_BILL_NOT_POSTED";
        public const string BillAlreadyPaid = "FIN_BILL_ALREADY_PAID";
        public const string BillEmpty = "FIN_BILL_EMPTY";
        public const string BillHasPayments = "FIN_BILL_HAS_PAYMENTS";
        public const string BillNotFound = "FIN_BILL_NOT_FOUND";
        public const string BillOpeningBalanceExists = "FIN_BILL_OPENING_BALANCE_EXISTS";
        public const string PaymentCashDrawerUnavailable = "FIN_PAYMENT_CASH_DRAWER_UNAVAILABLE";
        /// <summary>
        /// The recurring-bill values contain BILL_, so FIN_RECURRING_BILL_EMPTY also contains the
        /// text BILL_EMPTY. A Contains check written for the plain bill code would catch the
        /// recurring one too.
        /// </summary>
        public const string RecurringBillEnded = "FIN_RECURRING_BILL_ENDED";
        public const string RecurringBillNotActive = "FIN_RECURRING_BILL_NOT_ACTIVE";
        public const string RecurringBillNotPaused = "FIN_RECURRING_BILL_NOT_PAUSED";
        public const string RecurringBillEmpty = "FIN_RECURRING_BILL_EMPTY";
        public const string RecurringBillNotFound = "FIN_RECURRING_BILL_NOT_FOUND";
        /// <summary>
        /// These eight credit-note codes each name a separate refusal, from a missing or cancelled
        /// note through allocation checks. A client reacting to allocation problems must list each
        /// value it cares about.
        /// </summary>
        public const string CreditNoteNotFound = "FIN_CREDIT_NOTE_NOT_FOUND";
        public const string CreditNoteCancelled = "FIN_CREDIT_NOTE_CANCELLED";
        public const string CreditNoteHasAllocations = "FIN_CREDIT_NOTE_HAS_ALLOCATIONS";
        public const string CreditNoteInsufficientBalance = "FIN_CREDIT_NOTE_INSUFFICIENT_BALANCE";
        public const string CreditNoteBelowAllocated = "FIN_CREDIT_NOTE_BELOW_ALLOCATED";
        public const string CreditNoteAllocationInvalid = "FIN_CREDIT_NOTE_ALLOCATION_INVALID";
        public const string CreditNoteSupplierMismatch = "FIN_CREDIT_NOTE_SUPPLIER_MISMATCH";
        public const string CreditNoteExceedsBillBalance = "FIN_CREDIT_NOTE_EXCEEDS_BILL_BALANCE";
        public const string InvoicePosted = "FIN_INVOICE_POSTED";
        public const string InvoiceNotPosted = "FIN_INVOICE_NOT_POSTED";
        public const string InvoiceAlreadyPaid = "FIN_INVOICE_ALREADY_PAID";
        public const string InvoiceEmpty = "FIN_INVOICE_EMPTY";
        public const string InvoiceHasPayments = "FIN_INVOICE_HAS_PAYMENTS";
        public const string AccountSystem = "FIN_ACCOUNT_SYSTEM";
        public const string AccountHasBalance = "FIN_ACCOUNT_HAS_BALANCE";
        public const string AccountHasChildren = "FIN_ACCOUNT_HAS_CHILDREN";
        public const string AccountsReceivableNotConfigured = "FIN_ACCOUNTS_RECEIVABLE_NOT_CONFIGURED";
        /// <summary>
        /// FIN_PERIOD_CLOSED names no document kind, unlike most codes in this class, so it alone
        /// does not tell a client which record was refused.
        /// </summary>
        public const string PeriodClosed = "FIN_PERIOD_CLOSED";
    }

    /// <summary>
    /// Inventory module codes (docs/modules/inventory/README.md + erp-parity-plan.md §6).
    /// Specific codes keep controller-raised conflicts distinct from the generic codes above.
    /// </summary>
    public static class Inventory
    {
        /// <summary>
        /// Six document kinds each have their own NOT_DRAFT value: GRN, purchase order, stock
        /// count, opening stock, supplier return and production order. No single string matches
        /// "not a draft" across them.
        /// </summary>
        public const string GrnNotDraft = "INV_GRN_NOT_DRAFT";
        public const string GrnNotSubmitted = "INV_GRN_NOT_SUBMITTED";
        public const string GrnNotApproved = "INV_GRN_NOT_APPROVED";
        public const string GrnEmpty = "INV_GRN_EMPTY";
        public const string GrnPostedImmutable = "INV_GRN_POSTED_IMMUTABLE";
        public const string GrnNotDirectReceipt = "INV_GRN_NOT_DIRECT_RECEIPT";
        public const string GrnDirectReceiptNotLinkable = "INV_GRN_DIRECT_RECEIPT_NOT_LINKABLE";
        public const string PurchaseOrderNotDraft = "INV_PURCHASE_ORDER_NOT_DRAFT";
        public const string PurchaseOrderNotSubmitted = "INV_PURCHASE_ORDER_NOT_SUBMITTED";
        public const string PurchaseOrderNotCancellable = "INV_PURCHASE_ORDER_NOT_CANCELLABLE";
        public const string PurchaseOrderNotReceivable = "INV_PURCHASE_ORDER_NOT_RECEIVABLE";
        public const string PurchaseOrderItemReceived = "INV_PURCHASE_ORDER_ITEM_RECEIVED";
        public const string StockCountNotDraft = "INV_STOCK_COUNT_NOT_DRAFT";
        public const string StockCountNotInProgress = "INV_STOCK_COUNT_NOT_IN_PROGRESS";
        public const string StockCountNotSubmitted = "INV_STOCK_COUNT_NOT_SUBMITTED";
        public const string StockCountNotApproved = "INV_STOCK_COUNT_NOT_APPROVED";
        public const string StockCountNotRejected = "INV_STOCK_COUNT_NOT_REJECTED";
        public const string StockCountEmpty = "INV_STOCK_COUNT_EMPTY";
        public const string StockCountPostedImmutable = "INV_STOCK_COUNT_POSTED_IMMUTABLE";
        public const string StockCountIncomplete = "INV_STOCK_COUNT_INCOMPLETE";
        public const string StockCountNotEditable = "INV_STOCK_COUNT_NOT_EDITABLE";
        public const string OpeningStockNotDraft = "INV_OPENING_STOCK_NOT_DRAFT";
        public const string OpeningStockNotPosted = "INV_OPENING_STOCK_NOT_POSTED";
        public const string OpeningStockEmpty = "INV_OPENING_STOCK_EMPTY";
        public const string OpeningStockLineNotFound = "INV_OPENING_STOCK_LINE_NOT_FOUND";
        public const string OpeningStockReversalReasonRequired = "INV_OPENING_STOCK_REVERSAL_REASON_REQUIRED";
        public const string OpeningStockDuplicateLine = "INV_OPENING_STOCK_DUPLICATE_LINE";
        public const string OpeningStockHasHistory = "INV_OPENING_STOCK_HAS_HISTORY";
        public const string SupplierReturnNotDraft = "INV_SUPPLIER_RETURN_NOT_DRAFT";
        public const string SupplierReturnNotSubmitted = "INV_SUPPLIER_RETURN_NOT_SUBMITTED";
        public const string SupplierReturnNotApproved = "INV_SUPPLIER_RETURN_NOT_APPROVED";
        public const string SupplierReturnNotShipped = "INV_SUPPLIER_RETURN_NOT_SHIPPED";
        public const string SupplierReturnNotCancellable = "INV_SUPPLIER_RETURN_NOT_CANCELLABLE";
        public const string SupplierReturnEmpty = "INV_SUPPLIER_RETURN_EMPTY";
        /// <summary>
        /// These INV_STOCK_RESERVATION_* values are distinct from the POS_RESERVATION_* codes, and
        /// the shared word does not make them interchangeable.
        /// </summary>
        public const string StockReservationNotActive = "INV_STOCK_RESERVATION_NOT_ACTIVE";
        public const string StockReservationNotConsumable = "INV_STOCK_RESERVATION_NOT_CONSUMABLE";
        public const string StockReservationNotCancellable = "INV_STOCK_RESERVATION_NOT_CANCELLABLE";
        public const string StockReservationBelowConsumed = "INV_STOCK_RESERVATION_BELOW_CONSUMED";
        public const string StockReservationInsufficient = "INV_STOCK_RESERVATION_INSUFFICIENT";
        public const string StockPackageNotSealed = "INV_STOCK_PACKAGE_NOT_SEALED";
        public const string StockPackageNotOpen = "INV_STOCK_PACKAGE_NOT_OPEN";
        public const string StockPackageInsufficient = "INV_STOCK_PACKAGE_INSUFFICIENT";
        public const string ProductionOrderNotDraft = "INV_PRODUCTION_ORDER_NOT_DRAFT";
        public const string ProductionOrderCompleted = "INV_PRODUCTION_ORDER_COMPLETED";
        public const string ProductionOrderNotCompletable = "INV_PRODUCTION_ORDER_NOT_COMPLETABLE";
        public const string PackagingTemplateSystem = "INV_PACKAGING_TEMPLATE_SYSTEM";
        public const string OcrJobInvalidTransition = "INV_OCR_JOB_INVALID_TRANSITION";
        public const string OcrJobEntriesCreated = "INV_OCR_JOB_ENTRIES_CREATED";
        public const string BaseCurrencyImmutable = "INV_BASE_CURRENCY_IMMUTABLE";
        /// <summary>
        /// INV_STOCK_INSUFFICIENT, INV_STOCK_RESERVATION_INSUFFICIENT and
        /// INV_STOCK_PACKAGE_INSUFFICIENT are three separate values, so a handler for one does not
        /// catch the other two.
        /// </summary>
        public const string StockInsufficient = "INV_STOCK_INSUFFICIENT";
        /// <summary>
        /// These purchase-order and GRN codes sit after the other groups rather than beside them.
        /// Declaration order has no effect on const values, so the grouping only aids reading.
        /// </summary>
        public const string PurchaseOrderEmpty = "INV_PURCHASE_ORDER_EMPTY";
        public const string PurchaseOrderItemMismatch = "INV_PURCHASE_ORDER_ITEM_MISMATCH";
        public const string GrnNothingToPost = "INV_GRN_NOTHING_TO_POST";
        public const string MovementIsReversal = "INV_MOVEMENT_IS_REVERSAL";
        public const string MovementAlreadyReversed = "INV_MOVEMENT_ALREADY_REVERSED";
        public const string UomIsBase = "INV_UOM_IS_BASE";
        public const string UomLastRemaining = "INV_UOM_LAST_REMAINING";
        public const string WarehouseHasMovements = "INV_WAREHOUSE_HAS_MOVEMENTS";
        public const string AlertAlreadyResolved = "INV_ALERT_ALREADY_RESOLVED";
    }

    /// <summary>
    /// Messaging module codes — WhatsApp first, SMS-ready (docs/modules/crm/whatsapp-integration-assessment.md).
    /// Specific codes keep controller-raised conflicts distinct from the generic state codes above.
    /// </summary>
    public static class Messaging
    {
        /// <summary>
        /// This prefix is the full word MESSAGING_, not a short form like FIN_ or INV_, and clients
        /// must match it as written.
        /// </summary>
        public const string AccountNotConnected = "MESSAGING_ACCOUNT_NOT_CONNECTED";
        public const string AccountAlreadyConnected = "MESSAGING_ACCOUNT_ALREADY_CONNECTED";
        public const string AccountTokenMissing = "MESSAGING_ACCOUNT_TOKEN_MISSING";
        public const string TemplateNotApproved = "MESSAGING_TEMPLATE_NOT_APPROVED";
        public const string PreferenceTemplateRequired = "MESSAGING_PREFERENCE_TEMPLATE_REQUIRED";
        public const string ContactOptedOut = "MESSAGING_CONTACT_OPTED_OUT";
        public const string MessageNotClaimable = "MESSAGING_MESSAGE_NOT_CLAIMABLE";
        /// <summary>
        /// TOKEN_KEY_NOT_CONFIGURED, TOKEN_DECRYPTION_FAILED and ACCOUNT_TOKEN_MISSING are three
        /// separate strings, so each token problem reaches the client as its own case.
        /// </summary>
        public const string TokenKeyNotConfigured = "MESSAGING_TOKEN_KEY_NOT_CONFIGURED";
        public const string TokenDecryptionFailed = "MESSAGING_TOKEN_DECRYPTION_FAILED";
        /// <summary>
        /// The two provider codes separate a missing setup from a failed request, which lets a
        /// client choose different handling for each.
        /// </summary>
        public const string ProviderNotConfigured = "MESSAGING_PROVIDER_NOT_CONFIGURED";
        public const string ProviderRequestFailed = "MESSAGING_PROVIDER_REQUEST_FAILED";
    }

    /// <summary>
    /// POS module codes (docs/modules/pos/README.md §5/§12). Specific codes keep
    /// controller-raised conflicts distinct from the generic state codes above.
    /// </summary>
    public static class Pos
    {
        /// <summary>
        /// This class holds the most codes here, grouped by the record named after POS_ (order,
        /// shift, table, refund, delivery, reservation, PIN, voice, sync). Within a group, only the
        /// full value identifies the case.
        /// </summary>
        public const string OrderLocked = "POS_ORDER_LOCKED";
        public const string OrderCancelled = "POS_ORDER_CANCELLED";
        public const string OrderAlreadyCompleted = "POS_ORDER_ALREADY_COMPLETED";
        public const string OrderNotCompleted = "POS_ORDER_NOT_COMPLETED";
        public const string OrderStatusImmutable = "POS_ORDER_STATUS_IMMUTABLE";
        public const string OrderAlreadyPaid = "POS_ORDER_ALREADY_PAID";
        public const string OrderPaymentRequired = "POS_ORDER_PAYMENT_REQUIRED";
        public const string OrderNotDineIn = "POS_ORDER_NOT_DINE_IN";
        public const string OrderNotDelivery = "POS_ORDER_NOT_DELIVERY";
        public const string OrderNotOnHold = "POS_ORDER_NOT_ON_HOLD";
        public const string OrderNotPendingAcceptance = "POS_ORDER_NOT_PENDING_ACCEPTANCE";
        public const string OrderNotScheduled = "POS_ORDER_NOT_SCHEDULED";
        public const string OrderItemVoided = "POS_ORDER_ITEM_VOIDED";
        public const string OrderItemOnHold = "POS_ORDER_ITEM_ON_HOLD";
        public const string OrderItemNotOnHold = "POS_ORDER_ITEM_NOT_ON_HOLD";
        public const string CashDrawerAlreadyOpen = "POS_CASH_DRAWER_ALREADY_OPEN";
        public const string BusinessDayAlreadyClosed = "POS_BUSINESS_DAY_ALREADY_CLOSED";
        public const string BusinessDayNotOpen = "POS_BUSINESS_DAY_NOT_OPEN";
        public const string BusinessDayNotPendingReview = "POS_BUSINESS_DAY_NOT_PENDING_REVIEW";
        public const string ShiftNotActive = "POS_SHIFT_NOT_ACTIVE";
        public const string ShiftAlreadyClosed = "POS_SHIFT_ALREADY_CLOSED";
        public const string ShiftAlreadyOnBreak = "POS_SHIFT_ALREADY_ON_BREAK";
        public const string ShiftNotOnBreak = "POS_SHIFT_NOT_ON_BREAK";
        public const string TableNotAvailable = "POS_TABLE_NOT_AVAILABLE";
        public const string TableNotMerged = "POS_TABLE_NOT_MERGED";
        public const string PaymentNotCompleted = "POS_PAYMENT_NOT_COMPLETED";
        public const string CashTransactionNotApprovable = "POS_CASH_TRANSACTION_NOT_APPROVABLE";
        public const string RefundNotDraft = "POS_REFUND_NOT_DRAFT";
        public const string RefundEmpty = "POS_REFUND_EMPTY";
        public const string RefundNotSubmitted = "POS_REFUND_NOT_SUBMITTED";
        public const string RefundNotApproved = "POS_REFUND_NOT_APPROVED";
        public const string RefundNotCancellable = "POS_REFUND_NOT_CANCELLABLE";
        public const string DeliveryNotPending = "POS_DELIVERY_NOT_PENDING";
        public const string DeliveryThirdParty = "POS_DELIVERY_THIRD_PARTY";
        public const string DeliveryNotAssigned = "POS_DELIVERY_NOT_ASSIGNED";
        public const string DeliveryNotReadyForPickup = "POS_DELIVERY_NOT_READY_FOR_PICKUP";
        public const string DeliveryNotDeliverable = "POS_DELIVERY_NOT_DELIVERABLE";
        public const string DeliveryAlreadyFinalized = "POS_DELIVERY_ALREADY_FINALIZED";
        public const string ReservationNotPending = "POS_RESERVATION_NOT_PENDING";
        public const string ReservationNotArrivable = "POS_RESERVATION_NOT_ARRIVABLE";
        public const string ReservationNotSeatable = "POS_RESERVATION_NOT_SEATABLE";
        public const string ReservationNotSeated = "POS_RESERVATION_NOT_SEATED";
        public const string ReservationNotCancellable = "POS_RESERVATION_NOT_CANCELLABLE";
        public const string ReservationNotNoShowable = "POS_RESERVATION_NOT_NO_SHOWABLE";
        public const string ReservationLocked = "POS_RESERVATION_LOCKED";
        /// <summary>
        /// The split-check codes mirror ORDER_LOCKED and ORDER_ALREADY_PAID but are separate
        /// values, so a handler for the order codes will not see them.
        /// </summary>
        public const string SplitCheckLocked = "POS_SPLIT_CHECK_LOCKED";
        public const string SplitCheckAlreadyPaid = "POS_SPLIT_CHECK_ALREADY_PAID";
        public const string SplitCheckAlreadyClosed = "POS_SPLIT_CHECK_ALREADY_CLOSED";
        public const string AdvanceNotOpen = "POS_ADVANCE_NOT_OPEN";
        public const string AdvanceOverspent = "POS_ADVANCE_OVERSPENT";
        public const string PrintJobNotPending = "POS_PRINT_JOB_NOT_PENDING";
        public const string PrintJobAlreadyCompleted = "POS_PRINT_JOB_ALREADY_COMPLETED";
        public const string PrintJobNotRequeueable = "POS_PRINT_JOB_NOT_REQUEUEABLE";
        public const string ExpenseAlreadyPaid = "POS_EXPENSE_ALREADY_PAID";
        public const string ExpenseNotCredit = "POS_EXPENSE_NOT_CREDIT";
        public const string TipPoolClosed = "POS_TIP_POOL_CLOSED";
        public const string OverrideNotPending = "POS_OVERRIDE_NOT_PENDING";
        /// <summary>
        /// The PIN codes come in opposing pairs, ALREADY_SET/NOT_SET and
        /// ALREADY_ACTIVE/ALREADY_INACTIVE, and each side is its own string.
        /// </summary>
        public const string PinAlreadySet = "POS_PIN_ALREADY_SET";
        public const string PinNotSet = "POS_PIN_NOT_SET";
        public const string PinNotLocked = "POS_PIN_NOT_LOCKED";
        public const string PinAlreadyActive = "POS_PIN_ALREADY_ACTIVE";
        public const string PinAlreadyInactive = "POS_PIN_ALREADY_INACTIVE";
        public const string PinPasswordInvalid = "POS_PIN_PASSWORD_INVALID";
        public const string ManagerPinNotSet = "POS_MANAGER_PIN_NOT_SET";
        /// <summary>
        /// This value spells AUTHORISED with an s, while the generic code spells UNAUTHORIZED with
        /// a z. A client searching for "AUTHORIZED" finds only the generic one.
        /// </summary>
        public const string ManagerNotAuthorised = "POS_MANAGER_NOT_AUTHORISED";
        /// <summary>
        /// Some codes from here extend groups declared above (shift, table, order) rather than
        /// sitting beside them. Only the value strings matter, not their position.
        /// </summary>
        public const string ShiftAlreadyActive = "POS_SHIFT_ALREADY_ACTIVE";
        public const string TableInMergedGroup = "POS_TABLE_IN_MERGED_GROUP";
        public const string TableAlreadyReserved = "POS_TABLE_ALREADY_RESERVED";
        public const string TipsNothingToDistribute = "POS_TIPS_NOTHING_TO_DISTRIBUTE";
        public const string TipsAlreadyPaidOut = "POS_TIPS_ALREADY_PAID_OUT";
        public const string OrderSeatsRequired = "POS_ORDER_SEATS_REQUIRED";
        public const string DriverNotActive = "POS_DRIVER_NOT_ACTIVE";
        public const string DriverNotAvailable = "POS_DRIVER_NOT_AVAILABLE";
        public const string CustomerHasOrders = "POS_CUSTOMER_HAS_ORDERS";
        public const string PaymentMethodIsDefault = "POS_PAYMENT_METHOD_IS_DEFAULT";
        public const string NoReceiptPrinter = "POS_NO_RECEIPT_PRINTER";
        public const string FloatVerificationRequired = "POS_FLOAT_VERIFICATION_REQUIRED";
        public const string FloatDiscrepancyNotesRequired = "POS_FLOAT_DISCREPANCY_NOTES_REQUIRED";
        public const string VoiceNotConfigured = "POS_VOICE_NOT_CONFIGURED";
        public const string VoiceNothingHeard = "POS_VOICE_NOTHING_HEARD";
        public const string VoiceServiceUnavailable = "POS_VOICE_SERVICE_UNAVAILABLE";
        public const string VoiceNotEnabled = "POS_VOICE_NOT_ENABLED";
        /// <summary>
        /// VOICE_DAILY_LIMIT_REACHED, VOICE_MONTHLY_LIMIT_REACHED and VOICE_LIMIT_INVALID are three
        /// separate values, so a client can tell which limit case occurred.
        /// </summary>
        public const string VoiceDailyLimitReached = "POS_VOICE_DAILY_LIMIT_REACHED";
        public const string VoiceMonthlyLimitReached = "POS_VOICE_MONTHLY_LIMIT_REACHED";
        public const string VoiceLimitInvalid = "POS_VOICE_LIMIT_INVALID";
        /// <summary>
        /// All eight sync codes begin POS_SYNC_, and no other POS value starts with that text, so
        /// the prefix isolates this family.
        /// </summary>
        public const string SyncDeviceUnknown = "POS_SYNC_DEVICE_UNKNOWN";
        public const string SyncEntryInvalid = "POS_SYNC_ENTRY_INVALID";
        public const string SyncPerformerNotAllowed = "POS_SYNC_PERFORMER_NOT_ALLOWED";
        public const string SyncOrderNumberMismatch = "POS_SYNC_ORDER_NUMBER_MISMATCH";
        public const string SyncOrderIdTaken = "POS_SYNC_ORDER_ID_TAKEN";
        public const string SyncOrderNotFound = "POS_SYNC_ORDER_NOT_FOUND";
        /// <summary>
        /// SYNC_WAITING_FOR_EARLIER_ENTRY and SYNC_FAILED are distinct values, so a client can keep
        /// a wait apart from a failure instead of treating every sync code alike.
        /// </summary>
        public const string SyncWaitingForEarlierEntry = "POS_SYNC_WAITING_FOR_EARLIER_ENTRY";
        public const string SyncFailed = "POS_SYNC_FAILED";
    }
}
