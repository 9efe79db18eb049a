namespace WelbeRa.Shared.Models.Inventory.Currencies;

/// <summary>
/// A currency as the API returns it.
/// </summary>
public class CurrencyDto
{
    public string Code { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
}
