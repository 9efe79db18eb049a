using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.CustomerAddresses;

/// <summary>
/// Request to update an existing customer address
/// </summary>
public class UpdateCustomerAddressRequest : CreateCustomerAddressRequest
{
    /// <summary>
    /// Inherits every create rule. Id is not validated here.
    /// </summary>
    public Guid Id { get; set; }
}

/// <summary>
/// Request to set an address as default
/// </summary>
public class SetDefaultAddressRequest
{
    public Guid AddressId { get; set; }
    public Guid CustomerId { get; set; }
    /// <summary>
    /// Which default slot the address fills, given by DefaultType.
    /// </summary>
    public DefaultAddressType DefaultType { get; set; }
}
