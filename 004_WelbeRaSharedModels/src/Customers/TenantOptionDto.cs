namespace WelbeRa.Shared.Models.Customers;

/// <summary>
/// A tenant offered as a filter choice.
/// </summary>
public class TenantOptionDto
{
}
