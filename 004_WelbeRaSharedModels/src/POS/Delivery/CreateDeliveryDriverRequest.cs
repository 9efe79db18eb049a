namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// Registers a delivery driver.
/// </summary>
public class CreateDeliveryDriverRequest
{
}
