namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>Where a piece of customer feedback came from.</summary>
public enum FeedbackSource
{
}
