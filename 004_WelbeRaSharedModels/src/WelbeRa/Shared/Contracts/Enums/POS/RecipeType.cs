namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The kind of a recipe.</summary>
public enum RecipeType
{
}
