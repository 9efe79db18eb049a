namespace WelbeRa.Shared.Models.POS.Recipes;

/// <summary>
/// A recipe with its ingredients.
/// </summary>
public class RecipeDto
{
}
