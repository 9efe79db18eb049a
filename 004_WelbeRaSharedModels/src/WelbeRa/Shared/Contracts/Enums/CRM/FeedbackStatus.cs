namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The handling state of customer feedback.</summary>
public enum FeedbackStatus
{
}
