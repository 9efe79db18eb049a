namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The payment state of a split check part.</summary>
public enum PaymentStatus
{
}
