namespace WelbeRa.Shared.Models.Customers;

/// <summary>
/// Result of getting deleted customer accounts by phone number
/// </summary>
public class DeletedCustomerAccountsDto
{
    /// <summary>
    /// Both lists start empty rather than null when nothing is found.
    /// </summary>
    public List<DeletedCustomerAccountDto> Accounts { get; set; } = new();
    public List<TenantOptionDto> Tenants { get; set; } = new();
}
