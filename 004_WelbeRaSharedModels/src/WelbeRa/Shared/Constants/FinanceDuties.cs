/*
 * Declares the Finance module's two duties: each has a string constant and a DutyDefinition in All
 * that bundles the permission codes granted together. Their sort orders, 300 and 301, fall between
 * Inventory's 100s and Messaging's 400s.
 */
using System.Collections.Generic;
using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

public static class FinanceDuties
{
    /// <summary>
    /// Codes keep the Module.Duty form that the other duty catalogues use.
    /// </summary>
    public const string ViewFinancialReports = "Finance.ViewFinancialReports";
    public const string ManageFinanceSettings = "Finance.ManageFinanceSettings";

    /// <summary>
    /// Built once when the class initialises. Each entry's Code uses a constant above, so changing
    /// a code also changes its definition. The reporting duty draws on Dashboard and Reports
    /// permissions, not on Finance-prefixed ones.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } = new[]
    {
        new DutyDefinition(
            Code: ViewFinancialReports,
            Description: "View Financial Reports",
            Summary: "Profit and loss, revenue and expense reporting.",
            ModuleCode: ModuleCode.Finance,
            SortOrder: 300,
            PermissionCodes: new[]
            {
                "Dashboard.ViewFinancialMetrics",
                "Reports.Financial.View",
                "Reports.Financial.Export",
                "Reports.Financial.ViewProfitLoss",
                "Reports.Financial.ViewRevenue",
                "Reports.Financial.ViewExpenses",
            }),
        new DutyDefinition(
            Code: ManageFinanceSettings,
            Description: "Manage Finance Settings",
            Summary: "Finance-specific tenant configuration.",
            ModuleCode: ModuleCode.Finance,
            SortOrder: 301,
            PermissionCodes: new[]
            {
                // Finance's settings sections live inside the Tenant Settings
                // permissions, so this duty reuses those two permissions.
                "TenantSettings.ViewFinance",
                "TenantSettings.EditFinance",
            }),
    };
}
