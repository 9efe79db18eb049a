using WelbeRa.Shared.Contracts.Enums.Tenants;

namespace WelbeRa.Shared.Models.Templates;

/// <summary>
/// A default role contributed by an industry module, offered by the wizard when the module
/// is enabled. Templates carry no role-to-permission grants in v1; the tenant assigns duties here
/// (matching back to the module's own <see cref="ModuleCode"/>) and grants permissions afterwards.
/// </summary>
public class TemplateRoleDto
{
    /// <summary>
    /// Not nullable-annotated and not initialised, so a deserialised or new instance may hold null
    /// here.
    /// </summary>
    public string Code { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }

    /// <summary>The contributing module. Null until a host migration stamps responsibility.</summary>
    public ModuleCode? Module { get; set; }

    /// <summary>
    /// Marks a role that applies per branch rather than across the whole tenant.
    /// </summary>
    public bool IsBranchScoped { get; set; }

    /// <summary>Granted permissions in this role's template. Informational only in v1.</summary>
    public int PermissionCount { get; set; }

    /// <summary>Order types the role covers.</summary>
    public List<string> Duties { get; set; } = new();
}
