using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Authentication;

public record LoginRequest
{
    public string? Email { get; init; }
    public string? Username { get; init; }
    public Guid? BranchId { get; init; }

    /// <summary>
    /// Password is the only required field, so a PIN sign-in still has to send some password value.
    /// </summary>
    [Required]
    public string Password { get; init; } = null!;

    // PIN sign-in
    public string? Pin { get; init; }

    // Explicit tenant (for login from branded url)
    public string? TenantId { get; init; }
}
