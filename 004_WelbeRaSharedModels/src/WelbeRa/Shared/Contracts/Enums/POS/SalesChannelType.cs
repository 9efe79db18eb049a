namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The kind of a sales channel.</summary>
public enum SalesChannelType
{
}
