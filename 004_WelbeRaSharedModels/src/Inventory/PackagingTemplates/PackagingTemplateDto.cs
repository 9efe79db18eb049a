/*
 * Carries a packaging template and its ordered levels, each level supplying defaults such as
 * quantity per parent, a suggested unit code and sellable, purchasable and stock-keeping flags.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory;

namespace WelbeRa.Shared.Models.Inventory.PackagingTemplates;

public class PackagingTemplateDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public bool IsSystemTemplate { get; set; }
    public bool IsActive { get; set; }
    public int DisplayOrder { get; set; }

    /// <summary>Ordered levels from base unit (1) up to outermost container.</summary>
    public List<PackagingTemplateLevelDto> Levels { get; set; } = [];
}

public class PackagingTemplateLevelDto
{
    public Guid Id { get; set; }
    public int LevelNumber { get; set; }
    public string SuggestedName { get; set; } = null!;
    public PackagingLevelType LevelType { get; set; }
    /// <summary>
    /// Like the other Default-prefixed values below, this is only a starting value; nothing in this
    /// DTO ties it to a product.
    /// </summary>
    public decimal DefaultQuantityPerParent { get; set; }
    public string? SuggestedUomCode { get; set; }
    public bool DefaultIsSellable { get; set; }
    public bool DefaultIsPurchasable { get; set; }
    public bool DefaultIsStockKeepingUnit { get; set; }
    public int DisplayOrder { get; set; }
}
