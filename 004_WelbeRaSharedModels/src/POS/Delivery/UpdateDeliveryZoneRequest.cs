namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// Changes a delivery zone.
/// </summary>
public class UpdateDeliveryZoneRequest
{
}
