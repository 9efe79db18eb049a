namespace WelbeRa.Shared.Models.POS.Kitchen;

/// <summary>
/// A kitchen station that order items are routed to.
/// </summary>
public class KitchenStationDto
{
}
