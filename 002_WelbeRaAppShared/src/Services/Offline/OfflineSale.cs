using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// A new order as the cashier rang it up, to be taken while the till is offline.
/// </summary>
public class OfflineSale
{
    public OrderType Type { get; set; }

    /// <summary>The lines of the bill; at least one is needed.</summary>
    public List<CartItem> Items { get; set; } = new();

    public Guid? CustomerId { get; set; }

    public string? CustomerName { get; set; }

    /// <summary>Required for a dine-in order.</summary>
    public Guid? TableId { get; set; }

    public string? TableName { get; set; }

    public Guid? DeliveryAddressId { get; set; }

    public decimal DiscountAmount { get; set; }

    public decimal DiscountPercentage { get; set; }

    public string? Notes { get; set; }

    public int GuestCount { get; set; } = 1;
}
