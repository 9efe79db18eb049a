/*
 * Kinds of default customer address, with explicit numbers fixing each value.
 */
namespace WelbeRa.Shared.Models.POS.CustomerAddresses;

public enum DefaultAddressType
{
    Billing = 0,
    Shipping = 1,
    Delivery = 2
}
