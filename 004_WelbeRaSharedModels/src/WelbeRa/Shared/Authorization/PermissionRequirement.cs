using Microsoft.AspNetCore.Authorization;

namespace WelbeRa.Shared.Authorization;

/// <summary>
/// Represents an authorization requirement for a specific permission.
/// </summary>
public class PermissionRequirement(string permission) : IAuthorizationRequirement
{
    /// <summary>
    /// Gets the permission that must be fulfilled.
    /// </summary>
    public string Permission { get; } = permission;
}
