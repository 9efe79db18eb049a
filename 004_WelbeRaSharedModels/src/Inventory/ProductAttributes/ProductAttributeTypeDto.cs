/*
 * Carries a product attribute type back to callers, with audit fields and its possible values held
 * both as a raw JSON string and as a list.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.ProductAttributes;

public class ProductAttributeTypeDto
{ 
    
    public Guid Id { get; set; }
    public string AttributeName { get; set; } = null!;
    public string AttributeCode { get; set; } = null!;
    public string? Description { get; set; }
    public string DataType { get; set; } = null!;
    public string? AppliesTo { get; set; }
    public bool IsRequired { get; set; }
    public bool AllowMultipleValues { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public string? PossibleValuesJson { get; set; }
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
    public DateTime? LastModifiedOn { get; set; }
    public Guid? LastModifiedBy { get; set; }
    /// <summary>
    /// This class does not fill the list from PossibleValuesJson; it stays empty unless whoever
    /// builds the DTO sets it.
    /// </summary>
    public List<string> PossibleValues { get; set; } = new(); // Deserialized
    }
