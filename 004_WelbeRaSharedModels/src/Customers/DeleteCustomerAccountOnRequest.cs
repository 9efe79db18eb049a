namespace WelbeRa.Shared.Models.Customers;

/// <summary>
/// Request to restore/unmark a previously deleted customer account
/// </summary>
public class DeleteCustomerAccountOnRequest
{
    /// <summary>
    /// Tenant ID for the deleted account
    /// </summary>
    public string TenantId { get; set; } = string.Empty;

    /// <summary>
    /// Phone number of the account to restore
    /// </summary>
    public string Phone { get; set; } = string.Empty;
}
