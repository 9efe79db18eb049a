namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a recipe; sent by member name in the route.</summary>
public enum RecipeStatus
{
}
