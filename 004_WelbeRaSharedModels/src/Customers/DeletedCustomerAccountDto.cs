namespace WelbeRa.Shared.Models.Customers;

/// <summary>
/// A customer account that was deleted on request.
/// </summary>
public class DeletedCustomerAccountDto
{
}
