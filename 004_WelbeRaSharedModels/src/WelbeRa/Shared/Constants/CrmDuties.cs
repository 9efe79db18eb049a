/*
 * Declares the CRM module's sixteen duties: five till-side duties at DisplayOrder 200 to 204, nine
 * CRM-staff duties at 220 to 228, and two module-management duties at 240 and 241. Each constant
 * is the Code of one DutyDefinition in All, tagged with ModuleCode.CRM from the imported
 * namespace. DutyCatalogue.All appends this list after Core, POS and Inventory.
 * DutyCatalogue.CoveredPermissions merges its permission names into a single ordinal set, so a
 * name granted by several duties here counts only once.
 */
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// The CRM module's duty groupings, from the work done at the till for a
/// customer to the management of the module itself.
/// </summary>
public static class CrmDuties
{
    // ---- Duties held by point-of-sale staff acting for a customer ------------

    /// <summary>
    /// Looks a customer up at the till — their history, preferences and points.
    /// </summary>
    public const string ServeCustomers = "Crm.ServeCustomers";

    /// <summary>
    /// Processes a customer's redemption of points at the till.
    /// </summary>
    public const string ProcessRedemptions = "Crm.ProcessRedemptions";

    /// <summary>
    /// Manually credits or debits a customer's points. Supervisor-level: it
    /// creates value out of nothing.
    /// </summary>
    public const string AdjustLoyaltyPoints = "Crm.AdjustLoyaltyPoints";

    /// <summary>
    /// Reads customer feedback and responds to it.
    /// </summary>
    public const string RespondToFeedback = "Crm.RespondToFeedback";

    /// <summary>
    /// Sells a meal plan to a customer at the till, and checks members in for
    /// each meal. Held by point-of-sale staff: this is where a sale physically happens.
    /// </summary>
    public const string SellMealPlans = "Crm.SellMealPlans";

    // ---- Duties held by CRM staff -------------------------------------------

    public const string ManageCustomerInsights = "Crm.ManageCustomerInsights";
    /// <summary>
    /// This duty defines segments and runs them through CRM.Segments.RunSegmentation. Viewing
    /// segmentation itself, CRM.CustomerInsights.ViewSegmentation, sits under
    /// ManageCustomerInsights, so holding only this duty does not grant it.
    /// </summary>
    public const string ManageSegments = "Crm.ManageSegments";
    /// <summary>
    /// Shares CRM.Rewards.View and CRM.Rewards.ViewRedemptions with ProcessRedemptions, but only
    /// this duty carries the catalogue-changing Create, Edit, Delete, Activate and Deactivate. In
    /// turn, only ProcessRedemptions grants CRM.Rewards.ProcessRedemption, so managing rewards does
    /// not by itself let a user redeem one.
    /// </summary>
    public const string ManageRewards = "Crm.ManageRewards";

    /// <summary>
    /// Defines the meal plans on offer, sells and cancels subscriptions, and reviews who is
    /// subscribed. Kept distinct from <see cref="ManageRewards"/>.
    /// </summary>
    public const string ManageMealPlans = "Crm.ManageMealPlans";
    /// <summary>
    /// Ten permissions covering the campaign lifecycle (create, edit, delete, activate, pause,
    /// cancel) plus recipient, performance and test-message access. Sending ordinary customer
    /// messages is a separate set under SendCommunications.
    /// </summary>
    public const string ManageCampaigns = "Crm.ManageCampaigns";
    /// <summary>
    /// Covers offers and discount codes, including CRM.Promotions.ViewUsage for seeing how they are
    /// used. DisplayOrder 224 follows ManageCampaigns at 223.
    /// </summary>
    public const string ManagePromotions = "Crm.ManagePromotions";
    /// <summary>
    /// Overlaps RespondToFeedback only on CRM.Feedback.View. Request creation, QR codes, analytics
    /// and export live here. Viewing responses and replying (ViewResponses, RespondToFeedback)
    /// appear only in the till-side duty.
    /// </summary>
    public const string ManageFeedbackProgram = "Crm.ManageFeedbackProgram";
    /// <summary>
    /// Grants one send permission per channel (SMS, email, WhatsApp, push) plus viewing and
    /// history. Template authoring is not included and comes from ManageCommunicationTemplates.
    /// </summary>
    public const string SendCommunications = "Crm.SendCommunications";
    /// <summary>
    /// Its two permissions are CRM.Communications.ViewTemplates and
    /// CRM.Communications.ManageTemplates. CRM.Settings.ManageMessageTemplates is a different name,
    /// granted by ManageCrmSettings. Because names are matched ordinally and exactly, the two never
    /// stand in for each other.
    /// </summary>
    public const string ManageCommunicationTemplates = "Crm.ManageCommunicationTemplates";
    /// <summary>
    /// Placed at 240, apart from the operating duties. It is the only CRM duty with names outside
    /// the CRM.* prefix, through TenantSettings.ViewCrm and EditCrm, alongside the
    /// TenantSettings.View, Edit and General names in CoreDuties.ManageTenantSettings. It also
    /// carries CRM.Loyalty.ManageExpirySettings, which AdjustLoyaltyPoints does not.
    /// </summary>
    public const string ManageCrmSettings = "Crm.ManageCrmSettings";
    /// <summary>
    /// Bundles the CRM dashboard and report permissions, ten in all. These names are separate from
    /// the Reports.* set under CoreDuties.ViewReports, so holding one of the two duties grants none
    /// of the other's names.
    /// </summary>
    public const string ViewCrmReports = "Crm.ViewCrmReports";

    /// <summary>
    /// Built once, on first access. List order follows DisplayOrder except for ManageMealPlans,
    /// which is listed fourth among the staff duties but carries 228. Sorting by DisplayOrder
    /// therefore moves it after ManageCommunicationTemplates (227), while DutyCatalogue.All keeps
    /// list order. All four SellMealPlans permissions also appear in ManageMealPlans, which adds
    /// Create, Edit, Delete and CancelSubscription. Permission names use the capitalised CRM.
    /// prefix and are compared ordinally, so their case must match the permission constants
    /// exactly.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } =
    [
        new(
            Code: ServeCustomers,
            DisplayName: "Serve Customers",
            Description: "Look a customer up at the till: history, preferences and points balance. Read-only.",
            Module: ModuleCode.CRM,
            DisplayOrder: 200,
            Permissions:
            [
                "CRM.CustomerInsights.View",
                "CRM.CustomerInsights.ViewOrderHistory",
                "CRM.CustomerInsights.ViewPreferences",
                "CRM.CustomerInsights.ViewNotes",
                "CRM.Loyalty.View",
                "CRM.Loyalty.ViewPointsBalance"
            ]),
        new(
            Code: ProcessRedemptions,
            DisplayName: "Process Redemptions",
            Description: "Redeem a reward against a customer's points at the point of sale.",
            Module: ModuleCode.CRM,
            DisplayOrder: 201,
            Permissions:
            [
                "CRM.Rewards.View",
                "CRM.Rewards.ViewRedemptions",
                "CRM.Rewards.ProcessRedemption",
                "CRM.Loyalty.ViewPointsBalance",
                "CRM.Loyalty.ViewTransactions"
            ]),
        new(
            Code: AdjustLoyaltyPoints,
            DisplayName: "Adjust Loyalty Points",
            Description: "Manually credit or debit points. Held by supervisors — it creates value out of nothing.",
            Module: ModuleCode.CRM,
            DisplayOrder: 202,
            Permissions:
            [
                "CRM.Loyalty.View",
                "CRM.Loyalty.ViewPointsBalance",
                "CRM.Loyalty.ViewTransactions",
                "CRM.Loyalty.AdjustPoints"
            ]),
        new(
            Code: RespondToFeedback,
            DisplayName: "Respond to Feedback",
            Description: "Read customer feedback and reply to it.",
            Module: ModuleCode.CRM,
            DisplayOrder: 203,
            Permissions:
            [
                "CRM.Feedback.View",
                "CRM.Feedback.ViewResponses",
                "CRM.Feedback.RespondToFeedback"
            ]),
        new(
            Code: SellMealPlans,
            DisplayName: "Sell Meal Plans",
            Description: "Sell a monthly meal plan to a customer at the till and check members in for each meal.",
            Module: ModuleCode.CRM,
            DisplayOrder: 204,
            Permissions:
            [
                "CRM.MealPlans.View",
                "CRM.MealPlans.Sell",
                "CRM.MealPlans.ViewSubscriptions",
                "CRM.MealPlans.ServeMeals"
            ]),

        new(
            Code: ManageCustomerInsights,
            DisplayName: "Manage Customer Insights",
            Description: "Edit customer preferences, tags, notes and marketing consent.",
            Module: ModuleCode.CRM,
            DisplayOrder: 220,
            Permissions:
            [
                "CRM.CustomerInsights.View",
                "CRM.CustomerInsights.EditPreferences",
                "CRM.CustomerInsights.ViewSegmentation",
                "CRM.CustomerInsights.ManageTags",
                "CRM.CustomerInsights.ManageNotes",
                "CRM.CustomerInsights.ManageConsent"
            ]),
        new(
            Code: ManageSegments,
            DisplayName: "Manage Segments",
            Description: "Define customer segments and the rules that populate them.",
            Module: ModuleCode.CRM,
            DisplayOrder: 221,
            Permissions:
            [
                "CRM.Segments.View",
                "CRM.Segments.Create",
                "CRM.Segments.Edit",
                "CRM.Segments.Delete",
                "CRM.Segments.ManageRules",
                "CRM.Segments.RunSegmentation"
            ]),
        new(
            Code: ManageRewards,
            DisplayName: "Manage Rewards",
            Description: "Create the reward catalogue and control what is redeemable.",
            Module: ModuleCode.CRM,
            DisplayOrder: 222,
            Permissions:
            [
                "CRM.Rewards.View",
                "CRM.Rewards.Create",
                "CRM.Rewards.Edit",
                "CRM.Rewards.Delete",
                "CRM.Rewards.Activate",
                "CRM.Rewards.Deactivate",
                "CRM.Rewards.ViewRedemptions"
            ]),
        new(
            Code: ManageMealPlans,
            DisplayName: "Manage Meal Plans",
            Description: "Define the meal plans on offer, sell and cancel subscriptions, and review who is subscribed.",
            Module: ModuleCode.CRM,
            DisplayOrder: 228,
            Permissions:
            [
                "CRM.MealPlans.View",
                "CRM.MealPlans.Create",
                "CRM.MealPlans.Edit",
                "CRM.MealPlans.Delete",
                "CRM.MealPlans.Sell",
                "CRM.MealPlans.ViewSubscriptions",
                "CRM.MealPlans.CancelSubscription",
                "CRM.MealPlans.ServeMeals"
            ]),
        new(
            Code: ManageCampaigns,
            DisplayName: "Manage Campaigns",
            Description: "Build, launch and measure marketing campaigns.",
            Module: ModuleCode.CRM,
            DisplayOrder: 223,
            Permissions:
            [
                "CRM.Campaigns.View",
                "CRM.Campaigns.Create",
                "CRM.Campaigns.Edit",
                "CRM.Campaigns.Delete",
                "CRM.Campaigns.Activate",
                "CRM.Campaigns.Pause",
                "CRM.Campaigns.Cancel",
                "CRM.Campaigns.ViewRecipients",
                "CRM.Campaigns.ViewPerformance",
                "CRM.Campaigns.SendTestMessage"
            ]),
        new(
            Code: ManagePromotions,
            DisplayName: "Manage Promotions",
            Description: "Create and retire promotional offers and discount codes.",
            Module: ModuleCode.CRM,
            DisplayOrder: 224,
            Permissions:
            [
                "CRM.Promotions.View",
                "CRM.Promotions.Create",
                "CRM.Promotions.Edit",
                "CRM.Promotions.Delete",
                "CRM.Promotions.Activate",
                "CRM.Promotions.Deactivate",
                "CRM.Promotions.ViewUsage"
            ]),
        new(
            Code: ManageFeedbackProgram,
            DisplayName: "Manage Feedback Program",
            Description: "Set up feedback requests and QR codes, and analyse the results.",
            Module: ModuleCode.CRM,
            DisplayOrder: 225,
            Permissions:
            [
                "CRM.Feedback.View",
                "CRM.Feedback.CreateRequest",
                "CRM.Feedback.ManageQRCodes",
                "CRM.Feedback.ViewAnalytics",
                "CRM.Feedback.Export"
            ]),
        new(
            Code: SendCommunications,
            DisplayName: "Send Communications",
            Description: "Send SMS, email, WhatsApp and push messages to customers.",
            Module: ModuleCode.CRM,
            DisplayOrder: 226,
            Permissions:
            [
                "CRM.Communications.View",
                "CRM.Communications.SendSMS",
                "CRM.Communications.SendEmail",
                "CRM.Communications.SendWhatsApp",
                "CRM.Communications.SendPushNotification",
                "CRM.Communications.ViewHistory"
            ]),
        new(
            Code: ManageCommunicationTemplates,
            DisplayName: "Manage Message Templates",
            Description: "Author the templates communications are sent from.",
            Module: ModuleCode.CRM,
            DisplayOrder: 227,
            Permissions:
            [
                "CRM.Communications.ViewTemplates",
                "CRM.Communications.ManageTemplates"
            ]),
        new(
            Code: ManageCrmSettings,
            DisplayName: "Manage CRM Settings",
            Description: "Loyalty rules, terminology and CRM-wide configuration.",
            Module: ModuleCode.CRM,
            DisplayOrder: 240,
            Permissions:
            [
                // Configuring the module, as distinct from operating it.
                "CRM.Settings.View",
                "CRM.Settings.Edit",
                "CRM.Settings.ManageLoyaltySettings",
                "CRM.Settings.ManageTerminology",
                "CRM.Settings.ManageMessageTemplates",
                "CRM.Settings.ViewSubscription",
                "CRM.Loyalty.ManageExpirySettings",
                // Tenant-wide CRM settings.
                "TenantSettings.ViewCrm",
                "TenantSettings.EditCrm"
            ]),
        new(
            Code: ViewCrmReports,
            DisplayName: "View CRM Reports",
            Description: "Customer, loyalty, campaign and feedback reporting.",
            Module: ModuleCode.CRM,
            DisplayOrder: 241,
            Permissions:
            [
                "CRM.Dashboard.View",
                "CRM.Dashboard.ViewAnalytics",
                "CRM.Dashboard.ViewSegmentMetrics",
                "CRM.Dashboard.Export",
                "CRM.Reports.ViewCustomerReport",
                "CRM.Reports.ViewLoyaltyReport",
                "CRM.Reports.ViewCampaignReport",
                "CRM.Reports.ViewFeedbackReport",
                "CRM.Reports.ViewSegmentReport",
                "CRM.Reports.Export"
            ])
    ];
}
