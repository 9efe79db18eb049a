namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>The state of a production order; sent by member name.</summary>
public enum ProductionOrderStatus
{
    Completed
}
