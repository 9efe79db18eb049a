/*
 * Mutable update payload for a product variant; strings start empty rather than null, and IsActive
 * starts false unless set.
 */
namespace WelbeRa.Shared.Models.Inventory.Products;

public class UpdateProductVariantDto
{
    public Guid Id { get; set; }
    public Guid? ManufacturerId { get; set; }
    public string VariantCode { get; set; } = string.Empty;
    public string VariantName { get; set; } = string.Empty;
    public string? BrandName { get; set; }
    public string? Description { get; set; }
    public bool IsActive { get; set; }
}
