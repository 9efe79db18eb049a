using WelbeRa.Shared.Models.POS.CustomerAddresses;

namespace WelbeRa.Shared.Models.POS.Customers;

/// <summary>
/// A customer with the addresses saved for delivery.
/// </summary>
public class CustomerDto
{
    public string FullName { get; set; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public List<CustomerAddressDto> Addresses { get; set; } = new();
}
