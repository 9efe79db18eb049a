namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// Creates a delivery zone.
/// </summary>
public class CreateDeliveryZoneRequest
{
}
