namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>A third-party delivery provider.</summary>
public enum ThirdPartyProvider
{
}
