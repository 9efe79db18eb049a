namespace WelbeRa.Shared.Models.POS.Kitchen;

/// <summary>
/// Creates a kitchen station.
/// </summary>
public class CreateKitchenStationRequest
{
}
