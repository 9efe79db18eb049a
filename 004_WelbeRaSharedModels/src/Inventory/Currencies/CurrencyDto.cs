namespace WelbeRa.Shared.Models.Inventory.Currencies;

/// <summary>
/// A currency as the API returns it.
/// </summary>
public class CurrencyDto
{
}
