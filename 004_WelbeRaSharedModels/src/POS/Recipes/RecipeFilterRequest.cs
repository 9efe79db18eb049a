/*
 * Filter for recipe lists. The new modifier hides the base request's SearchTerm, SortBy and
 * SortDescending, and the replacements default to an empty search sorted by name ascending. Code
 * that reads the request through the base type sees the base members instead.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.POS.Recipes;

public class RecipeFilterRequest : MultitenantFilterRequest
{
    public new string? SearchTerm { get; set; } = string.Empty;
    public Guid? MenuItemId { get; set; }
    public bool? IsActive { get; set; }
    public RecipeType? RecipeType { get; set; }
    public RecipeStatus? Status { get; set; }

    public new string? SortBy { get; set; } = "name";
    public new bool SortDescending { get; set; } = false;
}
