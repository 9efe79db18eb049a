namespace WelbeRa.Shared.Models.POS.Recipes;

/// <summary>
/// What a recipe costs from its ingredients.
/// </summary>
public class RecipeCostResultDto
{
}
