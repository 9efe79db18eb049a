namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a delivery assignment.</summary>
public enum DeliveryStatus
{
    Pending,
    Assigned,
    Accepted,
    PickedUp,
    InTransit,
    Delivered,
    Failed
}
