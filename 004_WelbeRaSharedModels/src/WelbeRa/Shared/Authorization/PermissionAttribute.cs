using Microsoft.AspNetCore.Authorization;

namespace WelbeRa.Shared.Authorization;

/// <summary>
/// Authorization attribute for checking user permissions.
/// </summary>
public class PermissionAttribute : AuthorizeAttribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PermissionAttribute"/> class.
    /// </summary>
    /// <param name="permission">The permission string to check.</param>
    public PermissionAttribute(string permission) : base(policy: permission)
    {
        // Passing the permission as the policy name means a policy provider must resolve each
        // permission string into a policy, for example one holding a PermissionRequirement.
        // Renaming a permission constant therefore changes which policy is looked up.
        Policy = permission;
    }
}
