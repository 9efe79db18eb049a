namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The state of a request sent to a customer for feedback.</summary>
public enum FeedbackRequestStatus
{
}
