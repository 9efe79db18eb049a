namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of an order through its lifecycle.</summary>
public enum OrderStatus
{
    Pending,
    Confirmed,
    Preparing,
    Ready,
    OutForDelivery,
    Completed,
    Cancelled,
    Voided
}
