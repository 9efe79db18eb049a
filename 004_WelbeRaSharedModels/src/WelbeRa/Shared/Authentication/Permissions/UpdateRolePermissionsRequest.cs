/*
 * Mutable request naming one role by id and its permission ids, which default to an empty list.
 */
namespace WelbeRa.Shared.Authentication.Permissions;

public class UpdateRolePermissionsRequest
{
    public Guid RoleId { get; set; }
    public List<string> PermissionIds { get; set; } = [];
}
