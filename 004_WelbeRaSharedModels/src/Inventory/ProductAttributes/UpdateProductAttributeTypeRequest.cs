/*
 * Carries edits to an existing product attribute type, found by the required Id, with the same
 * length limits as creation but no TenantId.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductAttributes;

using System.ComponentModel.DataAnnotations;

public class UpdateProductAttributeTypeRequest
{
    [Required]
    public Guid Id { get; set; }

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
    public string DataType { get; set; } = "Text";

    [StringLength(100)]
    public string? AppliesTo { get; set; }

    /// <summary>
    /// These fields have no defaults here, so any left out arrive as false or zero; on creation
    /// IsActive starts true instead.
    /// </summary>
    public bool IsRequired { get; set; }
    public bool AllowMultipleValues { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public List<string> PossibleValues { get; set; } = new();
}
