/*
 * Carries the input for creating a product attribute type, with data annotations requiring name,
 * code and data type and capping string lengths.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductAttributes;

using System.ComponentModel.DataAnnotations;

public class CreateProductAttributeTypeRequest
{
    public string? TenantId { get; set; }

    [Required]
    [StringLength(100)]
    public string AttributeName { get; set; } = null!;

    [Required]
    [StringLength(50)]
    public string AttributeCode { get; set; } = null!;

    [StringLength(500)]
    public string? Description { get; set; }

    [Required]
    [StringLength(50)]
    public string DataType { get; set; } = "Text"; // Text, Number, Boolean, Select, MultiSelect

    [StringLength(100)]
    public string? AppliesTo { get; set; }

    public bool IsRequired { get; set; } = false;
    public bool AllowMultipleValues { get; set; } = false;
    public int DisplayOrder { get; set; } = 0;
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Starts as an empty list, so a Select or MultiSelect request that omits its values sends an
    /// empty list, not null.
    /// </summary>
    public List<string> PossibleValues { get; set; } = new(); // For Select/MultiSelect types
}
