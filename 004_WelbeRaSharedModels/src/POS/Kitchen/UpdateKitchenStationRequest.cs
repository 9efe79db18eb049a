namespace WelbeRa.Shared.Models.POS.Kitchen;

/// <summary>
/// Changes a kitchen station.
/// </summary>
public class UpdateKitchenStationRequest
{
}
