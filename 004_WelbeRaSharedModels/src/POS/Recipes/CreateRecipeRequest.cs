namespace WelbeRa.Shared.Models.POS.Recipes;

/// <summary>
/// Creates a recipe.
/// </summary>
public class CreateRecipeRequest
{
}
