namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The action a queued offline entry replays; the past-tense names are aliases used for display.</summary>
public enum PosSyncEntryKind
{
    CreateOrder,
    AddItems,
    UpdateItemQuantity,
    VoidItem,
    AddPayment,
    CancelOrder,
    OrderOpened = CreateOrder,
    ItemAdded = AddItems,
    ItemChanged = UpdateItemQuantity,
    ItemCancelled = VoidItem,
    Paid = AddPayment,
    OrderCancelled = CancelOrder
}
