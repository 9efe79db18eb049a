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
    IReadOnlyList<string> Permissions);
