namespace WelbeRa.Shared.Contracts.Enums.Finance;

/// <summary>The state of a vendor bill.</summary>
public enum InvoiceStatus
{
}
