namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The kind of a cash drawer movement; its name is sent on the wire.</summary>
public enum CashTransactionType
{
    DayOpened,
    Sale,
    DeliverySale,
    Refund,
    DeliveryRefund,
    Pickup,
    DriverPickup,
    Drop,
    DriverDrop,
    AdvancePayment,
    AdvanceChange,
    Expense,
    DriverFloat,
    DayClosed
}
