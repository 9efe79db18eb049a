namespace WelbeRa.Shared.Models.Inventory.Currencies;

/// <summary>
/// Changes to an existing currency.
/// </summary>
public class UpdateCurrencyRequest
{
    public Guid Id { get; set; }
}
