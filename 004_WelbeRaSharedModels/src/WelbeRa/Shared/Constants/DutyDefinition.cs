using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// A duty — a named group of permissions that a role can be granted.
/// </summary>
/// <param name="Code">
/// The stable identity of the duty.
/// </param>
/// <param name="Module">
/// The module the duty belongs to. Null for core duties.
/// </param>
/// <param name="DisplayOrder">
/// Ascending order in which the duty is presented.
/// </param>
/// <param name="Permissions">
/// The permission names this duty lets a participant role exercise.
/// </param>
public sealed record DutyDefinition(
    string Code,
    string DisplayName,
    string Description,
    ModuleCode? Module,
    int DisplayOrder,
    IReadOnlyList<string> Permissions)
{
    /// <summary>
    /// The named form the Finance, Inventory and Messaging catalogues use: Description is the
    /// display name, Summary the description, SortOrder the display order.
    /// </summary>
    public DutyDefinition(string Code, string Description, string Summary, ModuleCode? ModuleCode, int SortOrder, string[] PermissionCodes)
        : this(Code, Description, Summary, ModuleCode, SortOrder, (IReadOnlyList<string>)PermissionCodes)
    {
    }
}
