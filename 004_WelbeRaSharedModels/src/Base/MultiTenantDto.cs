namespace WelbeRa.Shared.Models.Base;

/// <summary>
/// Base class for DTOs that belong to a tenant. Carries the tenant identifier for multi-tenant filtering.
/// </summary>
public record MultiTenantDto
{
    /// <summary>
    /// Gets or sets the tenant identifier.
    /// </summary>
    public required string TenantId { get; set; }
}
