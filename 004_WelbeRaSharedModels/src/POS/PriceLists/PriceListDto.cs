namespace WelbeRa.Shared.Models.POS.PriceLists;

/// <summary>
/// A price list, such as a delivery or happy-hour menu.
/// </summary>
public class PriceListDto
{
}
