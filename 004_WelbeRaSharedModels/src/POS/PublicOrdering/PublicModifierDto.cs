/*
 * A modifier as shown on the public menu, with its extra price and availability flags.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class PublicModifierDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public decimal AdditionalPrice { get; set; }
    public bool IsAvailable { get; set; }
    public bool IsDefault { get; set; }
}
