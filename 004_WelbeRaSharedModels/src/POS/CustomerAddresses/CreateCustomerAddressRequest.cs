namespace WelbeRa.Shared.Models.POS.CustomerAddresses;

/// <summary>
/// Request to add an address to a customer. City carries the area name and StateProvince the governorate.
/// </summary>
public class CreateCustomerAddressRequest
{
    public Guid CustomerId { get; set; }
    public string AddressLine1 { get; set; } = string.Empty;
    public string? AddressLine2 { get; set; }
    public string? City { get; set; }
    public string? StateProvince { get; set; }
    public string? Country { get; set; }
    public Guid? AreaId { get; set; }
    public bool IsDefaultDelivery { get; set; }
}
