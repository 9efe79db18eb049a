namespace WelbeRa.Shared.Models.Inventory.Currencies;

/// <summary>
/// Input for creating a currency.
/// </summary>
public class CreateCurrencyRequest
{
}
