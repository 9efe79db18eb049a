namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The action a queued offline entry replays.</summary>
public enum PosSyncEntryKind
{
    CreateOrder,
    AddItems,
    UpdateItemQuantity,
    VoidItem,
    AddPayment,
    CancelOrder
}
