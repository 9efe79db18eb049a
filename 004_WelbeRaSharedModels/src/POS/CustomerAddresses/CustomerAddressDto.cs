namespace WelbeRa.Shared.Models.POS.CustomerAddresses;

/// <summary>
/// A saved customer address; AreaName, when set, is shown in place of City.
/// </summary>
public class CustomerAddressDto
{
    public Guid Id { get; set; }
    public string AddressLine1 { get; set; } = string.Empty;
    public string? AddressLine2 { get; set; }
    public string? City { get; set; }
    public string? AreaName { get; set; }
    public bool IsDefaultDelivery { get; set; }
}
