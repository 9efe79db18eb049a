namespace WelbeRa.Shared.Models.Tenants;

/// <summary>
/// Settings of the tenant's public ordering website.
/// </summary>
public class OrderingWebConfigDto
{
}
