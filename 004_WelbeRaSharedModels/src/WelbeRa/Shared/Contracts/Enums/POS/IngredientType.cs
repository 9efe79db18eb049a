namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>What a recipe ingredient line points at.</summary>
public enum IngredientType
{
}
