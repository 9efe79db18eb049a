/*
 * Defines the eight tenant-wide duties. Each one pairs a code constant with a DutyDefinition entry
 * in All, which holds display text, a null Module and the permission names the duty grants.
 * DutyCatalogue.All puts these first, before the POS, Inventory, CRM, Finance and Messaging lists.
 * DutyCatalogue.CoveredPermissions merges their Permissions lists into one ordinal set, and
 * FindOrphanedPermissions checks PermissionConstants against that set. The imported namespace
 * supplies ModuleCode for the Module parameter, which every entry here leaves null.
 */
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// The duty catalogue — which of a staff member's jobs a given permission set
/// describes. Code strings are shared contract values.
/// </summary>
public static class CoreDuties
{
    /// <summary>
    /// This is the code of the duty whose description says every user holds it. Its entry bundles
    /// ten settings permissions covering profile, notifications and security. Nothing in this type
    /// assigns it to anyone.
    /// </summary>
    public const string SelfService = "Core.SelfService";
    /// <summary>
    /// Grants the three Dashboard.* permissions. DisplayOrder 2 places it right after self-service.
    /// </summary>
    public const string ViewDashboard = "Core.ViewDashboard";
    /// <summary>
    /// Its entry includes Users.ManageRoles but no Roles.* permission. Users.ManagePermissions and
    /// the whole Roles.* set sit under ManageRoles instead, so holding this duty alone brings none
    /// of them.
    /// </summary>
    public const string ManageUsers = "Core.ManageUsers";
    public const string ManageRoles = "Core.ManageRoles";
    public const string ManageTenantSettings = "Core.ManageTenantSettings";
    /// <summary>
    /// Only two permissions, both read-only audit views, one from the Users area and one from the
    /// Permissions area.
    /// </summary>
    public const string ViewAuditTrail = "Core.ViewAuditTrail";
    /// <summary>
    /// The constant says ViewReports, but the entry's DisplayName reads Use Reporting. The Code
    /// string, not the display name, identifies the duty.
    /// </summary>
    public const string ViewReports = "Core.ViewReports";
    /// <summary>
    /// Although this duty is core (Module null), its permissions carry the POS.Branches prefix.
    /// CoveredPermissions matches names ordinally, so these strings count as covered only if they
    /// match the permission constants exactly, case included.
    /// </summary>
    public const string ManageBranches = "Core.ManageBranches";

    /// <summary>
    /// Built once, on first access to the type. The entries run DisplayOrder 1 to 8 in list order,
    /// so sorting by DisplayOrder and keeping list order give the same sequence. A new core duty
    /// needs both a constant above and an entry here, because DutyCatalogue reads only this list.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } =
    [
        new(
            Code: SelfService,
            DisplayName: "Self Service",
            Description: "Manage your own profile, password, and notification preferences. Held by every user.",
            Module: null,
            DisplayOrder: 1,
            Permissions:
            [
                "Settings.Profile.View",
                "Settings.Profile.Edit",
                "Settings.Profile.ChangePassword",
                "Settings.Notifications.View",
                "Settings.Notifications.Edit",
                "Settings.Notifications.ManagePreferences",
                "Settings.Security.View",
                "Settings.Security.Edit",
                "Settings.Security.ManageTwoFactor",
                "Settings.Security.ViewLoginHistory"
            ]),
        new(
            Code: ViewDashboard,
            DisplayName: "View Dashboard",
            Description: "See the landing dashboard and its headline metrics.",
            Module: null,
            DisplayOrder: 2,
            Permissions:
            [
                "Dashboard.View",
                "Dashboard.ViewSalesMetrics",
                "Dashboard.Export"
            ]),
        new(
            Code: ManageUsers,
            DisplayName: "Manage Staff Accounts",
            Description: "Create staff accounts, reset passwords, activate and deactivate. Does not include changing what roles grant.",
            Module: null,
            DisplayOrder: 3,
            Permissions:
            [
                "Users.View",
                "Users.Create",
                "Users.Edit",
                "Users.Delete",
                "Users.ManageRoles",
                "Users.ResetPassword",
                "Users.Activate",
                "Users.Deactivate",
                "Users.Export"
            ]),
        new(
            Code: ManageRoles,
            DisplayName: "Manage Roles",
            Description: "Rename, enable, clone and compose roles. This is the duty that lets a user change what other users can do.",
            Module: null,
            DisplayOrder: 4,
            Permissions:
            [
                "Roles.View",
                "Roles.Create",
                "Roles.Edit",
                "Roles.Delete",
                "Roles.ViewPermissions",
                "Roles.AssignPermissions",
                "Users.ManagePermissions"
            ]),
        new(
            Code: ManageTenantSettings,
            DisplayName: "Manage Business Settings",
            Description: "Company profile, branding, and per-module settings.",
            Module: null,
            DisplayOrder: 5,
            Permissions:
            [
                "Settings.Company.View",
                "Settings.Company.Edit",
                "Settings.Company.ManageBranding",
                "TenantSettings.View",
                "TenantSettings.Edit",
                "TenantSettings.ViewGeneral",
                "TenantSettings.EditGeneral"
            ]),
        new(
            Code: ViewAuditTrail,
            DisplayName: "View Audit Trail",
            Description: "Read the record of who changed what. Read-only by design.",
            Module: null,
            DisplayOrder: 6,
            Permissions:
            [
                "Users.ViewAuditTrail",
                "Permissions.ViewAuditTrail"
            ]),
        // The general reporting area: building, scheduling and exporting a report,
        // independent of which data sits inside it. Each module's own report
        // families are gated separately.
        new(
            Code: ViewReports,
            DisplayName: "Use Reporting",
            Description: "General access to the reporting area — scheduling, sharing and export. The individual report families are gated by their own module duties.",
            Module: null,
            DisplayOrder: 7,
            Permissions:
            [
                "Reports.View",
                "Reports.Export",
                "Reports.Schedule",
                "Reports.Share"
            ]),

        // Branch management. It is not "point-of-sale": every module works per branch,
        // so a tenant that bought only Inventory still has to open a second site.
        new(
            Code: ManageBranches,
            DisplayName: "Manage Branches",
            Description: "Create branches and change their settings. Every module works per branch — warehouses, stock and staff assignments all hang off one — so this is core, not point-of-sale. A tenant that bought only Inventory still has to open a second site.",
            Module: null,
            DisplayOrder: 8,
            Permissions:
            [
                "POS.Branches.View",
                "POS.Branches.Create",
                "POS.Branches.Edit",
                "POS.Branches.Delete",
                "POS.Branches.SetDefault",
                "POS.Branches.ViewSettings",
                "POS.Branches.ManageSettings"
            ])
    ];
}
