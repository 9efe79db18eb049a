namespace WelbeRa.Shared.Models.POS.PublicOrdering;

/// <summary>
/// A promotion applied to an order preview.
/// </summary>
public class PreviewAppliedPromotionDto
{
}
