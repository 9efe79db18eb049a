namespace WelbeRa.Shared.Constants;

/// <summary>
/// Well-known permission system names that are restricted to platform administrators.
/// </summary>
public static class PlatformPermissions
{
    /// <summary>Permission prefixes that are platform-scoped.</summary>
    private static readonly string[] RestrictedPrefixes = ["Tenants.", "Permissions.", "System.", "Roles."];

    /// <summary>Returns true if the permission system name is platform-scoped.</summary>
    public static bool IsPlatformScoped(string permissionSystemName) =>
        !string.IsNullOrEmpty(permissionSystemName) &&
        RestrictedPrefixes.Any(prefix => permissionSystemName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Returns true if the caller has platform-level authorization to assign platform-scoped permissions.
    /// Callers must hold at minimum Tenants.View or Tenants.ViewAll.
    /// </summary>
    /// <param name="userPermissions">Permissions held by the current user.</param>
    /// <returns>True if the user has platform-level assignment rights.</returns>
    public static bool CanAssignPlatformPermissions(IEnumerable<string>? userPermissions)
    {
        // A null list means no permissions, so the answer is false rather than an exception.
        if (userPermissions == null) return false;
        // Matching uses the sequence's own Contains, which for plain lists is exact default string
        // equality, unlike the case-insensitive prefix test in IsPlatformScoped.
        return userPermissions.Contains("Tenants.View") || userPermissions.Contains("Tenants.ViewAll");
    }
}
