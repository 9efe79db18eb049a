/*
 * Carries a packaging template's list-view fields, with LevelCount stored as a number instead of
 * the levels themselves.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory;

namespace WelbeRa.Shared.Models.Inventory.PackagingTemplates;

public class PackagingTemplateSummaryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public bool IsSystemTemplate { get; set; }
    public bool IsActive { get; set; }
    public int LevelCount { get; set; }
}
