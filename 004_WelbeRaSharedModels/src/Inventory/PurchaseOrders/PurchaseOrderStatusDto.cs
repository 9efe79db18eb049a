/*
 * Purchase-order and line states, numbered implicitly from zero, so reordering members changes
 * their values.
 */
namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

public enum PurchaseOrderStatusDto
{
    Draft,
    Submitted,
    Approved,
    PartiallyReceived,
    FullyReceived,
    Canceled
}

public enum PurchaseOrderItemStatusDto
{
    Pending,
    PartiallyReceived,
    FullyReceived,
    Canceled
}
