namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of an order line.</summary>
public enum OrderItemStatus
{
    Pending,
    Voided,
    Cancelled
}
