namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The kind of a promotion offer.</summary>
public enum OfferType
{
}
