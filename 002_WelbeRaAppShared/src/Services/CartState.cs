/*
 * Holds the point-of-sale order being built, with subtotal, tax and total recomputed from the
 * current lines on every read. The mutating methods raise OnCartChanged after changing state; the
 * remove and update methods raise it only when a line is found. Direct property assignments and
 * the voice-line stash do not raise it. Lines are looked up either by menu item id, which hits the
 * first matching line, or by cart line id, which hits one specific line.
 */
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.VoiceOrders;
using OrderType = WelbeRa.Shared.Contracts.Enums.POS.OrderType;

namespace WelbeRa.App.Shared.Services;

public class CartState
{
    public List<CartItem> Items { get; private set; } = new();
    public OrderType OrderType { get; set; } = OrderType.DineIn;
    /// <summary>
    /// Becomes true only through SetOrderType, and Clear resets it. Assigning OrderType directly
    /// leaves it false, so callers can tell a chosen DineIn from the default one.
    /// </summary>
    public bool IsOrderTypeExplicitlySet { get; private set; } = false;
    public Guid? SelectedTableId { get; set; }
    public string? SelectedTableName { get; set; }
    public int GuestCount { get; set; } = 1;
    public Guid? SelectedCustomerId { get; set; }
    public string? SelectedCustomerName { get; set; }
    public Guid? SelectedAddressId { get; set; }
    public string? SelectedAddressText { get; set; }

    /// <summary>Optional referrer for the order.</summary>
    public Guid? ReferredByUserId { get; set; }
    public string? ReferredByName { get; set; }
    public Guid? ExistingOrderId { get; set; }
    public string? OrderNote { get; private set; }
    public decimal DiscountAmount { get; private set; }
    public decimal DiscountPercentage { get; private set; }
    /// <summary>
    /// A positive percentage wins over the fixed amount and scales with the current subtotal, e.g.
    /// a subtotal of 50 at 10% gives 5; otherwise the fixed amount is used as is. SetDiscount
    /// zeroes the other field, so only one of them is set through it.
    /// </summary>
    public decimal DiscountValue => DiscountPercentage > 0 ? Subtotal * (DiscountPercentage / 100m) : DiscountAmount;

    public decimal Subtotal => Items.Sum(i => i.TotalPrice);

    /// <summary>Total tax for this order, summed from the item tax amounts.</summary>
    public decimal Tax => Items.Sum(i => i.TaxAmount);
    /// <summary>
    /// The discount is taken off after tax is added, and tax itself is not reduced; e.g. subtotal
    /// 50, tax 4 and a 10% discount give 50 + 4 - 5 = 49.
    /// </summary>
    public decimal Total => Subtotal + Tax - DiscountValue;

    public event Action? OnCartChanged;

    /// <summary>Merges with an existing line only when neither the new item nor that line carries modifiers; otherwise a new line is added.</summary>
    public void AddItem(MenuItemDto menuItem, int quantity = 1, string? notes = null, List<MenuItemModifierDto>? modifiers = null)
    {
        // Only an add without modifiers can merge; an add with modifiers always gets its own line,
        // so different selections stay distinct.
        if (modifiers == null || modifiers.Count == 0)
        {
            // Merges only into a line that also has no modifiers; notes passed with this add are
            // not applied to that existing line.
            var existing = Items.FirstOrDefault(i => i.MenuItem.Id == menuItem.Id && i.SelectedModifiers.Count == 0);
            if (existing != null)
            {
                existing.Quantity += quantity;
                OnCartChanged?.Invoke();
                return;
            }
        }

        Items.Add(new CartItem
        {
            MenuItem = menuItem,
            Quantity = quantity,
            Notes = notes,
            SelectedModifiers = modifiers ?? new(),
        });
        OnCartChanged?.Invoke();
    }

    /// <summary>Removes the first line for the menu item. To remove a specific line use <see cref="RemoveItemByCartId"/>.</summary>
    public void RemoveItem(Guid menuItemId)
    {
        var item = Items.FirstOrDefault(i => i.MenuItem.Id == menuItemId);
        if (item != null)
        {
            Items.Remove(item);
            OnCartChanged?.Invoke();
        }
    }

    public void RemoveItemByCartId(Guid cartItemId)
    {
        var item = Items.FirstOrDefault(i => i.CartItemId == cartItemId);
        if (item != null)
        {
            Items.Remove(item);
            OnCartChanged?.Invoke();
        }
    }

    public void UpdateQuantity(Guid menuItemId, int quantity)
    {
        // Targets the first line for this menu item, like RemoveItem; when several lines share the
        // item, use UpdateQuantityByCartId.
        var item = Items.FirstOrDefault(i => i.MenuItem.Id == menuItemId);
        if (item != null)
        {
            // A zero or negative quantity removes the line instead of being stored, and the change
            // event still fires.
            if (quantity <= 0)
                Items.Remove(item);
            else
                item.Quantity = quantity;
            OnCartChanged?.Invoke();
        }
    }

    public void UpdateQuantityByCartId(Guid cartItemId, int quantity)
    {
        var item = Items.FirstOrDefault(i => i.CartItemId == cartItemId);
        if (item != null)
        {
            if (quantity <= 0)
                Items.Remove(item);
            else
                item.Quantity = quantity;
            OnCartChanged?.Invoke();
        }
    }

    /// <summary>Updates quantity, notes and custom unit price of a line; a quantity of 0 or less removes the line.</summary>
    public void UpdateCartItem(Guid cartItemId, int quantity, string? notes, decimal? customUnitPrice)
    {
        var item = Items.FirstOrDefault(i => i.CartItemId == cartItemId);
        if (item == null)
            return;

        if (quantity <= 0)
            Items.Remove(item);
        else
        {
            item.Quantity = quantity;
            item.Notes = notes;
            // Always overwritten, so passing null replaces any earlier custom price with null.
            item.CustomUnitPrice = customUnitPrice;
        }
        OnCartChanged?.Invoke();
    }

    public void SetOrderType(OrderType orderType)
    {
        OrderType = orderType;
        IsOrderTypeExplicitlySet = true;
        OnCartChanged?.Invoke();
    }

    public void SetTable(Guid tableId, string tableName, int guestCount = 1)
    {
        SelectedTableId = tableId;
        SelectedTableName = tableName;
        // The guest count is stored as given here; only SetGuestCount clamps it.
        GuestCount = guestCount;
        OnCartChanged?.Invoke();
    }

    public void SetGuestCount(int count)
    {
        // Clamps non-positive counts to 1, e.g. 0 or -3 both become 1.
        GuestCount = count > 0 ? count : 1;
        OnCartChanged?.Invoke();
    }

    public void SetCustomer(Guid customerId, string customerName)
    {
        SelectedCustomerId = customerId;
        SelectedCustomerName = customerName;
        OnCartChanged?.Invoke();
    }

    public void SetDeliveryAddress(Guid addressId, string addressText)
    {
        SelectedAddressId = addressId;
        SelectedAddressText = addressText;
        OnCartChanged?.Invoke();
    }

    public void SetReferredBy(Guid? userId, string? name)
    {
        ReferredByUserId = userId;
        ReferredByName = name;
        OnCartChanged?.Invoke();
    }

    public void SetExistingOrderId(Guid orderId)
    {
        ExistingOrderId = orderId;
        OnCartChanged?.Invoke();
    }

    public void ClearExistingOrderId()
    {
        ExistingOrderId = null;
        OnCartChanged?.Invoke();
    }

    public void SetDiscount(decimal amount, bool isPercentage)
    {
        if (isPercentage)
        {
            // Stored as a whole-number percent, e.g. 15 means 15%, because DiscountValue divides
            // it by 100.
            DiscountPercentage = amount;
            DiscountAmount = 0;
        }
        else
        {
            DiscountAmount = amount;
            DiscountPercentage = 0;
        }
        OnCartChanged?.Invoke();
    }

    public void ClearDiscount()
    {
        DiscountAmount = 0;
        DiscountPercentage = 0;
        OnCartChanged?.Invoke();
    }

    public void SetOrderNote(string? note)
    {
        OrderNote = note;
        OnCartChanged?.Invoke();
    }

    public void Clear()
    {
        // Returns every order field to its initial default and fires a single change event; the
        // pending voice lines are left untouched.
        Items.Clear();
        OrderType = OrderType.DineIn;
        IsOrderTypeExplicitlySet = false; // Reset this flag
        SelectedTableId = null;
        SelectedTableName = null;
        GuestCount = 1;
        SelectedCustomerId = null;
        SelectedCustomerName = null;
        SelectedAddressId = null;
        SelectedAddressText = null;
        ReferredByUserId = null;
        ReferredByName = null;
        ExistingOrderId = null;
        DiscountAmount = 0;
        DiscountPercentage = 0;
        OrderNote = null;
        OnCartChanged?.Invoke();
    }

    /// <summary>
    /// Stashes voice-order draft lines on the cart so the cart page can pick them up. Read and cleared via <see cref="TakePendingVoiceLines"/>.
    /// </summary>
    public void SetPendingVoiceLines(List<VoiceOrderDraftLineDto>? lines)
    {
        // Replaces any earlier stash and raises no change event.
        _pendingVoiceLines = lines;
    }

    /// <summary>
    /// One-shot read: returns any pending voice-order lines and clears them. <see langword="null"/> if none were set.
    /// </summary>
    public List<VoiceOrderDraftLineDto>? TakePendingVoiceLines()
    {
        // Swapping to null before returning hands the lines to exactly one caller; a second call
        // gets null.
        var lines = _pendingVoiceLines;
        _pendingVoiceLines = null;
        return lines;
    }

    private List<VoiceOrderDraftLineDto>? _pendingVoiceLines;
}
