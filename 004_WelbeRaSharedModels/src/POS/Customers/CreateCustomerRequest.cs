namespace WelbeRa.Shared.Models.POS.Customers;

/// <summary>
/// Request to create a customer.
/// </summary>
public class CreateCustomerRequest
{
}
