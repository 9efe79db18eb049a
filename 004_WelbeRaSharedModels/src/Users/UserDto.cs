namespace WelbeRa.Shared.Models.Users;

/// <summary>
/// A user as shown beside a branch assignment.
/// </summary>
public class UserDto
{
    public string? DisplayName { get; set; }
}
