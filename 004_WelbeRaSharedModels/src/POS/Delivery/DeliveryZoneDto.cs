namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// A delivery zone.
/// </summary>
public class DeliveryZoneDto
{
}
