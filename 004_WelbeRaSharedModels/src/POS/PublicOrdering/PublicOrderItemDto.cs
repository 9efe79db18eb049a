namespace WelbeRa.Shared.Models.POS.PublicOrdering;

/// <summary>
/// One line of an order placed from the public ordering site.
/// </summary>
public class PublicOrderItemDto
{
}
