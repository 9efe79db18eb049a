/*
 * Builds an order from the cascaded cart and sends it. Initialisation resolves the terminal's
 * branch and may load an existing order to add to, resetting the cart to that order's type unless
 * the cart already belongs to it. It then fetches the menu for the cart's order type from the menu
 * cache. A chosen item goes straight into the cart, or through a modifier dialog when it has
 * modifier groups, and cart lines are edited and removed in place. SendOrder picks the server or
 * the offline order book; on success it clears the cart and opens the payment page for the
 * resulting order.
 */
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.Orders;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The menu of the cart's order type, by category, beside the cart. "Send order" creates the order
/// (or, with <c>?orderId=</c>, adds the cart to that order) on the server while it can be reached,
/// and in the till's <see cref="OfflineOrderBook"/> while it cannot; then payment follows.
/// </summary>
[Layout(typeof(MainLayout))]
public partial class Menu
{
    [Inject] private AuthService AuthService { get; set; } = default!;
    [Inject] private MenuCacheService MenuCache { get; set; } = default!;
    [Inject] private ConnectivityService Connectivity { get; set; } = default!;
    [Inject] private IOrderClient OrderClient { get; set; } = default!;
    [Inject] private OfflineOrderBook OfflineOrders { get; set; } = default!;
    [Inject] private BranchDataCache BranchData { get; set; } = default!;
    [Inject] private CurrencyService CurrencyService { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    [SupplyParameterFromQuery(Name = "orderId")] public Guid? OrderId { get; set; }

    [CascadingParameter] public CartState CartState { get; set; } = default!;

    private Guid branchId;
    private bool isLoading = true;
    private bool isSending;
    private string? errorMessage;
    private string currencySymbol = "";
    private MenuPayload? menu;
    private Guid? categoryId;
    private OrderDto? existingOrder;

    private bool showModifiers;
    private MenuItemDto? modifierItem;
    private List<MenuItemModifierGroupDetailDto> modifierGroups = new();

    private bool showEdit;
    private CartItem? editItem;

    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        // Without a parseable branch id nothing else loads, and the page shows only this error.
        if (!Guid.TryParse(AuthService.CurrentBranchId, out branchId))
        {
            errorMessage = "Choose this device's branch before taking orders.";
            isLoading = false;
            return;
        }

        if (OrderId is { } orderId)
        {
            existingOrder = await LoadOrderAsync(orderId);
            // The cart is reset only when it holds a different order, so coming back to the page
            // for the same order keeps the items already added.
            if (existingOrder is null)
                errorMessage = "That order could not be found.";
            else if (CartState.ExistingOrderId != orderId)
            {
                // A fresh cart for the items to add, of the order's own type.
                CartState.Clear();
                CartState.SetOrderType(existingOrder.Type);
                CartState.SetExistingOrderId(orderId);
            }
        }

        // Loaded after the cart's order type is settled, because the menu is fetched for that
        // type. A null menu means none is stored here, and ??= keeps the earlier "order not found"
        // error if that one was set first.
        menu = await MenuCache.RefreshIfChangedAsync(branchId, CartState.OrderType);
        if (menu is null)
            errorMessage ??= "No menu is stored on this device yet. Connect to the server once to download it.";
        // Starts on the first category, or on none when the menu is missing or has no categories.
        categoryId = menu?.Categories.FirstOrDefault()?.Id;
        isLoading = false;
    }

    /// <summary>The order as this till holds it, else from the branch's open orders (the stored copy while offline).</summary>
    private async Task<OrderDto?> LoadOrderAsync(Guid orderId)
        => await OfflineOrders.GetOrderAsync(orderId)
           ?? (await BranchData.GetActiveOrdersAsync(branchId))?.Value.FirstOrDefault(o => o.Id == orderId);

    /// <summary>
    /// Order types without a label here show their enum name.
    /// </summary>
    private string OrderTypeText => CartState.OrderType switch
    {
        OrderType.DineIn => "Dine In",
        OrderType.TakeAway => "Take Away",
        OrderType.Delivery => "Delivery",
        var other => other.ToString()
    };

    /// <summary>
    /// Always three decimal places, e.g. a symbol of $ and 4.5 give $4.500.
    /// </summary>
    private string Money(decimal amount) => $"{currencySymbol}{amount:F3}";

    private void ChooseItem(MenuItemDto item)
    {
        // Unavailable items, and taps before the menu has loaded, are ignored.
        if (!item.IsAvailable || menu is null)
            return;

        // Items without modifier groups are added at once. Otherwise modifierItem holds the item
        // so that AddWithModifiers can add it with the chosen modifiers.
        var groups = menu.ModifiersFor(item.Id);
        if (groups.Count == 0)
        {
            CartState.AddItem(item);
            return;
        }
        modifierItem = item;
        modifierGroups = groups;
        showModifiers = true;
    }

    private void AddWithModifiers(List<MenuItemModifierDto> modifiers)
    {
        // Does nothing if no item is waiting for modifiers.
        if (modifierItem is not null)
            CartState.AddItem(modifierItem, modifiers: modifiers);
    }

    private void EditLine(CartItem line)
    {
        editItem = line;
        showEdit = true;
    }

    private void SaveLine(CartItemEditDialog.CartItemEditResult edit)
        => CartState.UpdateCartItem(edit.CartItemId, edit.Quantity, edit.Notes, edit.CustomUnitPrice);

    private void RemoveLine(Guid cartItemId) => CartState.RemoveItemByCartId(cartItemId);

    private async Task SendOrder()
    {
        errorMessage = null;
        // An empty cart never reaches the server or the till's order book.
        if (CartState.Items.Count == 0)
        {
            errorMessage = "Add at least one item to the order.";
            return;
        }

        isSending = true;
        try
        {
            // An order with changes still waiting on this till is added to here too, so its
            // changes reach the server in the order they were made.
            var online = Connectivity.IsApiReachable
                && !(OrderId is { } orderId && await OfflineOrders.HasUnsentChangesAsync(orderId));
            var order = online ? await SendOnlineAsync() : await SendOfflineAsync();
            // A null from the online path means the server refused. Its error is already set and
            // the cart is kept, so the same order can be sent again.
            if (order is null)
                return;

            // The cart is cleared only after the order exists, and payment then opens for that
            // order's id.
            CartState.Clear();
            Navigation.NavigateTo($"/payment/{order.Id}");
        }
        catch (OfflineUnavailableException ex)
        {
            // Raised on the offline path, for example by SendOfflineAsync when the order to add to
            // was not loaded; its message is shown as is.
            errorMessage = ex.Message;
        }
        finally
        {
            isSending = false;
        }
    }

    private async Task<OrderDto?> SendOnlineAsync()
    {
        var items = CartState.Items.Select(ToRequest).ToList();
        // With an orderId the cart lines are added to that order, and no order-level fields such
        // as customer, table, discount or guest count are sent. Without one, a new POS order is
        // created and sent to the kitchen.
        Result<OrderDto> result = OrderId is { } orderId
            ? await OrderClient.AddOrderItemsAsync(orderId, new AddOrderItemsRequest { Items = items })
            : await OrderClient.CreateOrderAsync(new CreateOrderRequest
            {
                BranchId = branchId,
                Type = CartState.OrderType,
                Source = OrderSource.Pos,
                GuestCount = CartState.GuestCount,
                CustomerId = CartState.SelectedCustomerId,
                TableId = CartState.SelectedTableId,
                DeliveryAddressId = CartState.SelectedAddressId,
                ReferredByUserId = CartState.ReferredByUserId,
                Notes = CartState.OrderNote,
                DiscountAmount = CartState.DiscountAmount,
                DiscountPercentage = CartState.DiscountPercentage,
                SendToKitchen = true,
                Items = items
            });

        // A success without order data counts as a failure.
        if (result.IsSuccess && result.Data is not null)
            return result.Data;

        errorMessage = result.Errors?.FirstOrDefault() ?? "The order could not be sent.";
        return null;
    }

    private async Task<OrderDto> SendOfflineAsync()
    {
        // The offline path keeps the whole cart lines, menu items included, rather than building
        // requests.
        var items = CartState.Items.ToList();
        // Adding needs the order loaded in OnInitializedAsync. If that load failed, the throw is
        // caught in SendOrder and shown.
        if (OrderId is not null)
            return await OfflineOrders.AddItemsAsync(
                existingOrder ?? throw new OfflineUnavailableException("That order could not be found."), items, sendToKitchen: true);

        // Unlike the online request, the offline sale also carries the customer and table names,
        // but no referrer and no branch id.
        return await OfflineOrders.CreateOrderAsync(new OfflineSale
        {
            Type = CartState.OrderType,
            Items = items,
            CustomerId = CartState.SelectedCustomerId,
            CustomerName = CartState.SelectedCustomerName,
            TableId = CartState.SelectedTableId,
            TableName = CartState.SelectedTableName,
            DeliveryAddressId = CartState.SelectedAddressId,
            DiscountAmount = CartState.DiscountAmount,
            DiscountPercentage = CartState.DiscountPercentage,
            Notes = CartState.OrderNote,
            GuestCount = CartState.GuestCount
        }, sendToKitchen: true);
    }

    /// <summary>
    /// Each selected modifier is sent by its id alone.
    /// </summary>
    private static AddOrderItemRequest ToRequest(CartItem line) => new()
    {
        MenuItemId = line.MenuItem.Id,
        Quantity = line.Quantity,
        Notes = line.Notes,
        CustomUnitPrice = line.CustomUnitPrice,
        Modifiers = line.SelectedModifiers.Select(m => new AddOrderItemModifierDto { ModifierId = m.Id }).ToList()
    };
}
