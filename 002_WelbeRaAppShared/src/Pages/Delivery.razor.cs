/*
 * Shows a delivery dispatch board for the current branch. It fetches active orders, keeps only
 * delivery orders, and sorts them into lanes by order status and by the newest dispatch assignment
 * for each order from the delivery dashboard. Everything it renders (header statistics, three card
 * columns, an order-detail modal and a driver-selection dialog) is drawn from shared private
 * fields that the load methods overwrite. Each action (assign a driver, confirm pick-up, mark
 * delivered) calls the delivery client and then RefreshOrders, which rebuilds every lane. After
 * the first load, a timer repeats that refresh every 30 seconds until Dispose stops it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The page builds its render tree by hand in C# rather than from Razor markup. It implements
/// IDisposable so that the refresh timer created in OnInitializedAsync stops when the page is torn
/// down.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/delivery")]
public class Delivery : ComponentBase, IDisposable
{
    /// <summary>
    /// Only pick-up feedback goes through the snackbar. Load and delivery failures go to
    /// errorMessage, and dispatch failures go to the driver-selection dialog.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private CurrencyService CurrencyService { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private AuthService AuthService { get; set; } = default!;
    /// <summary>
    /// The branch settings client is read only in LoadOrders, to decide whether kitchen-display
    /// statuses get their own lane.
    /// </summary>
    [Inject] private IBranchPosSettingsClient BranchSettingsClient { get; set; } = default!;
    [Inject] private IDeliveryClient DeliveryClient { get; set; } = default!;
    [Inject] private IDeliveryDriverClient DeliveryDriverClient { get; set; } = default!;
    [Inject] private IOrderClient OrderClient { get; set; } = default!;

    /// <summary>
    /// Holds Pending, Preparing and Confirmed delivery orders. It feeds only the header count and
    /// the "nothing at all" check, because no column renders it.
    /// </summary>
    private List<OrderDto> preparingOrders = [];
    /// <summary>
    /// After a load, holds only the ready orders that have no driver yet. When kdsEnabled is false
    /// it also takes Pending, Preparing and Confirmed orders, so those orders can be dispatched
    /// straight away.
    /// </summary>
    private List<OrderDto> readyOrders = [];
    /// <summary>
    /// Split off readyOrders on each load: the orders whose newest assignment passes HasDriver.
    /// </summary>
    private List<OrderDto> assignedAwaitingOrders = [];
    private List<OrderDto> outForDeliveryOrders = [];
    /// <summary>
    /// Maps an order id to that order's newest assignment. The whole dictionary is replaced only
    /// when the dashboard call succeeds; otherwise the previous map stays in use.
    /// </summary>
    private Dictionary<Guid, DeliveryAssignmentDto> orderAssignments = [];
    /// <summary>
    /// While this is non-null, BuildRenderTree draws the detail modal for it. It holds the DTO that
    /// was clicked, not a lookup by id.
    /// </summary>
    private OrderDto? selectedOrder;
    /// <summary>
    /// Starts true so that the first render, before OnInitializedAsync finishes, shows the loading
    /// text instead of empty columns.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// When set, the error banner replaces the loading text and the columns entirely, because
    /// BuildRenderTree checks it first.
    /// </summary>
    private string? errorMessage;
    /// <summary>
    /// Placeholder until CurrencyService returns the real symbol at the start of initialisation.
    /// </summary>
    private string currencySymbol = "$";
    /// <summary>
    /// Defaults to true and changes only when the branch KDS settings load successfully.
    /// RefreshOrders never re-reads it, so the timer reuses the last known value.
    /// </summary>
    private bool kdsEnabled = true;
    private System.Threading.Timer? refreshTimer;
    /// <summary>
    /// Set by Dispose. OnInitializedAsync checks it after its awaits, because the page can be
    /// disposed while the initial loads are still running.
    /// </summary>
    private bool disposed;

    // Driver stats
    private int availableDriversCount = 0;
    /// <summary>
    /// The four counts come from LoadDriverStats and keep their last values if it fails. Inactive
    /// drivers count as offline whatever their status, so an inactive driver marked OnDelivery is
    /// counted twice and the first three counts need not add up to the total.
    /// </summary>
    private int onDeliveryDriversCount = 0;
    private int offlineDriversCount = 0;
    private int totalDriversCount = 0;

    // Driver selection
    private DriverSelectionDialog? driverSelectionDialog;
    /// <summary>
    /// Bound two-way to the dialog's IsVisible parameter. OpenDriverSelection sets it, and the
    /// dialog's IsVisibleChanged callback or a successful assignment clears it.
    /// </summary>
    private bool showDriverSelection;
    /// <summary>
    /// These two values are set together by OpenDriverSelection and passed to the dialog as OrderId
    /// and OrderNumber on the next render.
    /// </summary>
    private Guid dispatchOrderId;
    private string? dispatchOrderNumber;
    /// <summary>
    /// Holds the id of the assignment whose pick-up call is in flight. Its button is disabled and
    /// shows an ellipsis, and MarkPickedUp ignores every other pick-up request until this is
    /// cleared.
    /// </summary>
    private Guid? pickingUpId;

    /// <summary>
    /// The layout div shows exactly one of: the error banner, the loading text, or the columns, in
    /// that order of precedence. The modal and the dialog are siblings after the layout div.
    /// Helpers get one fixed sequence number each and open a region, so their inner numbering can
    /// restart at 0 without clashing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-layout");
        RenderHeader(builder, 2);

        if (!string.IsNullOrEmpty(errorMessage))
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "error-message");
            builder.OpenElement(5, "p");
            builder.AddContent(6, errorMessage);
            builder.CloseElement();
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "class", "btn-secondary");
            // Retry runs the full LoadOrders, including the KDS settings fetch. It does not
            // refresh driver statistics.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadOrders));
            builder.AddContent(10, "Retry");
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (isLoading)
        {
            builder.AddMarkupContent(11, "<div class=\"loading\"><span>Loading delivery orders...</span></div>");
        }
        else
        {
            RenderColumns(builder, 12);
        }

        builder.CloseElement();

        // The modal is rendered outside the layout div, so it still shows while an error banner or
        // the loading text is on the page.
        if (selectedOrder != null)
        {
            RenderOrderDetails(builder, 13, selectedOrder);
        }

        // The dialog is always in the tree and is shown or hidden only through IsVisible. This
        // keeps the captured reference valid for the SetError and Close calls in
        // HandleDriverSelected.
        builder.OpenComponent<DriverSelectionDialog>(14);
        builder.AddComponentParameter(15, "OrderId", dispatchOrderId);
        builder.AddComponentParameter(16, "OrderNumber", dispatchOrderNumber);
        builder.AddComponentParameter(17, "OnDriverSelected", EventCallback.Factory.Create<DriverSelectionDialog.DriverSelectionResult>(this, HandleDriverSelected));
        builder.AddComponentParameter(18, "IsVisible", showDriverSelection);
        // Keeps showDriverSelection in step when the dialog closes itself, so the next render does
        // not reopen it.
        builder.AddComponentParameter(19, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { showDriverSelection = value; }));
        // The reference is captured on every render. Its members are called only from event
        // handlers, which run after the first render has set it.
        builder.AddComponentReferenceCapture(20, value => driverSelectionDialog = (DriverSelectionDialog)value);
        builder.CloseComponent();

        // The style block is emitted as raw markup on every render, as the last child of the page.
        builder.AddMarkupContent(21, PageStyles);
    }

    /// <summary>
    /// Draws the title, the four driver counts, the lane counts and a manual Refresh button. The
    /// Refresh button runs RefreshOrders, which keeps the current lists on failure instead of
    /// showing an error.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-header");
        builder.AddMarkupContent(2, "<h1>Delivery Dispatch</h1>");
        builder.AddMarkupContent(3, "<p class=\"header-subtitle\">Manage and dispatch delivery orders</p>");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "driver-stats-panel");
        RenderDriverStat(builder, 6, "available", "🟢", availableDriversCount, "Available");
        RenderDriverStat(builder, 7, "on-delivery", "🚗", onDeliveryDriversCount, "On Delivery");
        RenderDriverStat(builder, 8, "offline", "⚫", offlineDriversCount, "Offline");
        RenderDriverStat(builder, 9, "total", "👥", totalDriversCount, "Total Drivers");
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "delivery-stats");
        // The Preparing count is hidden when KDS is off, because those orders are then counted
        // again inside readyOrders.
        if (kdsEnabled)
        {
            RenderOrderStat(builder, 12, "stat preparing", preparingOrders.Count, " Preparing");
        }
        // Both "Ready for Pickup" and "Awaiting Driver" are counted after the split, so an order
        // appears in only one of them.
        RenderOrderStat(builder, 13, "stat", readyOrders.Count, " Ready for Pickup");
        RenderOrderStat(builder, 14, "stat assigned", assignedAwaitingOrders.Count, " Awaiting Driver");
        RenderOrderStat(builder, 15, "stat", outForDeliveryOrders.Count, " Out for Delivery");
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "delivery-actions");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "btn-secondary");
        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshOrders));
        builder.AddContent(21, "Refresh");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The modifier is appended to the base class "driver-stat", for example "driver-stat
    /// available", and selects the colour rules in PageStyles.
    /// </summary>
    private static void RenderDriverStat(RenderTreeBuilder builder, int sequence, string modifier, string icon, int value, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"driver-stat {modifier}");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "driver-stat-icon");
        builder.AddContent(4, icon);
        builder.CloseElement();
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "driver-stat-value");
        builder.AddContent(7, value);
        builder.CloseElement();
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "driver-stat-label");
        builder.AddContent(10, label);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The count goes inside a strong element and the label follows as plain text. That is why
    /// callers start each label with a space.
    /// </summary>
    private static void RenderOrderStat(RenderTreeBuilder builder, int sequence, string cssClass, int count, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", cssClass);
        builder.OpenElement(2, "strong");
        builder.AddContent(3, count);
        builder.CloseElement();
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Only three lanes get columns; preparing orders are never shown as cards. The "no delivery
    /// orders" note needs all four lists empty, so when KDS is on and every order is still
    /// preparing, the columns show their empty texts and the note stays hidden.
    /// </summary>
    private void RenderColumns(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-columns");
        RenderColumn(builder, 2, "ready", "Ready for Pickup", "Orders ready from kitchen, awaiting dispatch",
            readyOrders, RenderReadyCard, "No orders ready for pickup");
        RenderColumn(builder, 3, "assigned", "Awaiting Driver", "Driver assigned, not picked up yet",
            assignedAwaitingOrders, RenderAwaitingCard, "No orders awaiting driver acceptance");
        RenderColumn(builder, 4, "out-for-delivery", "Out for Delivery", "Orders accepted by driver",
            outForDeliveryOrders, RenderOutForDeliveryCard, "No orders out for delivery");
        builder.CloseElement();

        // Any() is checked on lists that are never null, because every load path assigns a
        // materialised list.
        if (!preparingOrders.Any() && !readyOrders.Any() && !assignedAwaitingOrders.Any() && !outForDeliveryOrders.Any())
        {
            builder.AddMarkupContent(5, "<div class=\"no-orders-message\"><p>No delivery orders at the moment.</p><p class=\"hint\">New delivery orders will appear here once placed.</p></div>");
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one lane, calling the given card renderer for each order in list order. Cards are
    /// not keyed, so Blazor matches them by position when the lists change between refreshes.
    /// </summary>
    private static void RenderColumn(RenderTreeBuilder builder, int sequence, string headerClass, string title, string subtitle,
        List<OrderDto> orders, Action<RenderTreeBuilder, OrderDto> renderCard, string emptyText)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-column");
        // AddMarkupContent inserts the string as raw HTML. The title, subtitle and header class
        // here are the fixed literals from RenderColumns; order data goes through AddContent,
        // which encodes it.
        builder.AddMarkupContent(2, $"<h3 class=\"column-header {headerClass}\">{title}</h3>");
        builder.AddMarkupContent(3, $"<p class=\"column-subtitle\">{subtitle}</p>");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "orders-container");
        foreach (var order in orders)
        {
            renderCard(builder, order);
        }
        // The empty text is added after the loop, so it appears only when the loop rendered
        // nothing.
        if (!orders.Any())
        {
            builder.AddMarkupContent(6, $"<div class=\"empty-column\">{emptyText}</div>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shared card body: order number, elapsed time, optional customer name, total and paid flag.
    /// Only ready cards pass showItemCount. A null Items list counts as "0 items".
    /// </summary>
    private void RenderOrderSummary(RenderTreeBuilder builder, int sequence, OrderDto order, bool showItemCount)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card-header");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "order-number");
        builder.AddContent(4, $"#{order.OrderNumber}");
        builder.CloseElement();
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "order-time");
        // Time since the order was created, formatted by GetElapsedTime, for example "12m".
        builder.AddContent(7, GetElapsedTime(order.CreatedOn));
        builder.CloseElement();
        builder.CloseElement();

        if (!string.IsNullOrEmpty(order.CustomerName))
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "customer-name");
            builder.AddContent(10, order.CustomerName);
            builder.CloseElement();
        }

        if (showItemCount)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "item-count");
            builder.AddContent(13, $"{order.Items?.Count ?? 0} items");
            builder.CloseElement();
        }

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "order-total");
        // The total is prefixed with the currency symbol and formatted F2 in the current culture,
        // so 12.5 with "$" becomes "$12.50".
        builder.AddContent(16, $"{currencySymbol}{order.TotalAmount:F2}");
        builder.CloseElement();

        if (order.IsPaid)
        {
            builder.AddMarkupContent(17, "<div class=\"paid-indicator\">PAID</div>");
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Clicking anywhere on a ready card opens the detail modal. The Assign Driver button stops
    /// click propagation so that it opens only the driver dialog and not the modal as well.
    /// </summary>
    private void RenderReadyCard(RenderTreeBuilder builder, OrderDto order)
    {
        builder.OpenRegion(0);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-card");
        // The lambda captures this render's order object, so the modal shows the DTO as it was
        // when the card was drawn.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectOrder(order)));
        RenderOrderSummary(builder, 3, order, showItemCount: true);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card-actions");
        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "class", "btn-dispatch");
        builder.AddEventStopPropagationAttribute(8, "onclick", true);
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DispatchOrder(order.Id)));
        builder.AddContent(10, "Assign Driver");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Every order in the awaiting lane had an assignment when the lanes were split. The null check
    /// only guards a card drawn against a map that has since changed.
    /// </summary>
    private void RenderAwaitingCard(RenderTreeBuilder builder, OrderDto order)
    {
        var assignment = orderAssignments.GetValueOrDefault(order.Id);

        builder.OpenRegion(0);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-card");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectOrder(order)));
        RenderOrderSummary(builder, 3, order, showItemCount: false);

        if (assignment != null)
        {
            // Compares with the in-flight pick-up id, so only this card's button shows the pending
            // state.
            var isPickingUp = pickingUpId == assignment.Id;

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "driver-info awaiting");
            builder.AddMarkupContent(6, "<span class=\"driver-icon\">⏳</span>");
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "driver-name");
            builder.AddContent(9, assignment.DriverName);
            builder.CloseElement();
            builder.CloseElement();

            // AssignedAt is optional. Without it the "Assigned … ago" line is left out.
            if (assignment.AssignedAt.HasValue)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "dispatch-time");
                builder.AddContent(12, $"Assigned {GetElapsedTime(assignment.AssignedAt.Value)} ago");
                builder.CloseElement();
            }

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "card-actions");
            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "class", "btn-dispatch");
            builder.AddAttribute(17, "disabled", isPickingUp);
            builder.AddEventStopPropagationAttribute(18, "onclick", true);
            // The button passes the whole assignment, because MarkPickedUp needs its id, driver
            // name and order number.
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkPickedUp(assignment)));
            builder.AddContent(20, isPickingUp ? "…" : "Picked up");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The driver block appears only if the dashboard still lists an assignment for this order. The
    /// Mark Delivered button is always shown, because MarkDelivered looks the assignment up again
    /// by order id.
    /// </summary>
    private void RenderOutForDeliveryCard(RenderTreeBuilder builder, OrderDto order)
    {
        var assignment = orderAssignments.GetValueOrDefault(order.Id);

        builder.OpenRegion(0);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "delivery-card");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectOrder(order)));
        RenderOrderSummary(builder, 3, order, showItemCount: false);

        if (assignment != null)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "driver-info");
            builder.AddMarkupContent(6, "<span class=\"driver-icon\">🚗</span>");
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "driver-name");
            builder.AddContent(9, assignment.DriverName);
            builder.CloseElement();
            if (!string.IsNullOrEmpty(assignment.DriverPhone))
            {
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", "driver-phone");
                builder.AddContent(12, assignment.DriverPhone);
                builder.CloseElement();
            }
            builder.CloseElement();

            if (assignment.AssignedAt.HasValue)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "dispatch-time");
                // The "Dispatched" time is measured from AssignedAt, the same field the awaiting
                // card uses.
                builder.AddContent(15, $"Dispatched {GetElapsedTime(assignment.AssignedAt.Value)} ago");
                builder.CloseElement();
            }
        }

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "card-actions");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "btn-complete");
        builder.AddEventStopPropagationAttribute(20, "onclick", true);
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkDelivered(order.Id)));
        builder.AddContent(22, "Mark Delivered");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Clicking the overlay closes the modal. The inner content stops click propagation so that
    /// clicks inside the dialog do not reach the overlay.
    /// </summary>
    private void RenderOrderDetails(RenderTreeBuilder builder, int sequence, OrderDto order)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseOrderDetails));
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "modal-content delivery-details-modal");
        builder.AddEventStopPropagationAttribute(5, "onclick", true);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "modal-header");
        builder.OpenElement(8, "h2");
        builder.AddContent(9, $"Order #{order.OrderNumber}");
        builder.CloseElement();
        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "class", "btn-close");
        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseOrderDetails));
        builder.AddContent(13, "X");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "delivery-info");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "info-section");
        builder.AddMarkupContent(18, "<h4>Customer</h4>");
        builder.OpenElement(19, "p");
        builder.OpenElement(20, "strong");
        // A null name falls back to the walk-in label; an empty string is shown as it is.
        builder.AddContent(21, order.CustomerName ?? "Walk-in Customer");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "info-section");
        builder.AddMarkupContent(24, "<h4>Order Details</h4>");
        builder.OpenElement(25, "p");
        builder.AddContent(26, "Status: ");
        builder.OpenElement(27, "span");
        builder.AddAttribute(28, "class", "status-badge " + GetStatusClass(order.Status));
        builder.AddContent(29, GetStatusText(order.Status));
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(30, "p");
        // CreatedOn is converted to local time and shown in the short "g" date-and-time pattern.
        builder.AddContent(31, $"Created: {order.CreatedOn.ToLocalTime():g}");
        builder.CloseElement();
        builder.OpenElement(32, "p");
        builder.AddContent(33, "Total: ");
        builder.OpenElement(34, "strong");
        builder.AddContent(35, $"{currencySymbol}{order.TotalAmount:F2}");
        builder.CloseElement();
        builder.CloseElement();
        if (order.IsPaid)
        {
            builder.AddMarkupContent(36, "<p class=\"paid-badge\">PAID</p>");
        }
        else
        {
            builder.AddMarkupContent(37, "<p class=\"unpaid-badge\">UNPAID - Collect on delivery</p>");
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(38, "<h4>Items</h4>");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "order-items");
        // A null or empty Items list leaves the items container empty, with no placeholder text.
        if (order.Items?.Any() == true)
        {
            foreach (var item in order.Items)
            {
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "order-item");
                builder.OpenElement(43, "span");
                builder.AddAttribute(44, "class", "item-qty");
                builder.AddContent(45, $"{item.Quantity} x");
                builder.CloseElement();
                builder.OpenElement(46, "span");
                builder.AddAttribute(47, "class", "item-name");
                builder.AddContent(48, item.Name);
                builder.CloseElement();
                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "item-price");
                builder.AddContent(51, $"{currencySymbol}{item.Total:F2}");
                builder.CloseElement();
                builder.CloseElement();

                // Item notes are rendered as a separate row after their item, inside the same
                // items container.
                if (!string.IsNullOrEmpty(item.Notes))
                {
                    builder.OpenElement(52, "div");
                    builder.AddAttribute(53, "class", "item-notes");
                    builder.AddContent(54, item.Notes);
                    builder.CloseElement();
                }
            }
        }
        builder.CloseElement();

        if (!string.IsNullOrEmpty(order.Notes))
        {
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "order-notes");
            builder.AddMarkupContent(57, "<h4>Order Notes</h4>");
            builder.OpenElement(58, "p");
            builder.AddContent(59, order.Notes);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "modal-actions");
        // Picks one action. The action is Picked up when the order's newest assignment has a
        // driver and the order is not yet out for delivery. It is Assign Driver for any other open
        // order, and Mark Delivered for an order out for delivery. Completed or cancelled orders
        // get only Close. For example, a Ready order whose assignment is still Pending with no
        // driver fails HasDriver and so gets Assign Driver.
        if (orderAssignments.TryGetValue(order.Id, out var selectedAssignment)
            && HasDriver(selectedAssignment)
            && order.Status != OrderStatus.OutForDelivery)
        {
            var isPickingUp = pickingUpId == selectedAssignment.Id;

            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "driver-info awaiting");
            builder.AddMarkupContent(64, "<span class=\"driver-icon\">⏳</span>");
            builder.OpenElement(65, "span");
            builder.AddAttribute(66, "class", "driver-name");
            // When no driver name is set, the third-party provider's enum name is shown. If both
            // are null, nothing appears before the separator.
            builder.AddContent(67, selectedAssignment.DriverName ?? selectedAssignment.ThirdPartyProvider?.ToString());
            builder.AddContent(68, " · ");
            // Assigned and Accepted both pass HasDriver; only the wording tells them apart here.
            builder.AddContent(69, selectedAssignment.Status == DeliveryStatus.Accepted
                ? "accepted, coming to pick up"
                : "waiting for the driver to accept");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(70, "button");
            builder.AddAttribute(71, "class", "btn-dispatch");
            builder.AddAttribute(72, "disabled", isPickingUp);
            // Unlike the card button, this one does not stop propagation. It closes the modal
            // first through MarkPickedUpAndClose.
            builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkPickedUpAndClose(selectedAssignment)));
            builder.AddContent(74, "Picked up");
            builder.CloseElement();
        }
        else if (order.Status != OrderStatus.OutForDelivery
                 && order.Status != OrderStatus.Completed
                 && order.Status != OrderStatus.Cancelled)
        {
            builder.OpenElement(75, "button");
            builder.AddAttribute(76, "class", "btn-dispatch");
            // DispatchOrderAndClose closes the modal before the driver dialog opens.
            builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DispatchOrderAndClose(order.Id)));
            builder.AddContent(78, "Assign Driver");
            builder.CloseElement();
        }
        else if (order.Status == OrderStatus.OutForDelivery)
        {
            builder.OpenElement(79, "button");
            builder.AddAttribute(80, "class", "btn-complete");
            builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkDeliveredAndClose(order.Id)));
            builder.AddContent(82, "Mark Delivered");
            builder.CloseElement();
        }

        builder.OpenElement(83, "button");
        builder.AddAttribute(84, "class", "btn-secondary");
        builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseOrderDetails));
        builder.AddContent(86, "Close");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The currency symbol is fetched first. Then the orders and driver statistics load
    /// concurrently; they write separate fields.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        await Task.WhenAll(LoadOrders(), LoadDriverStats());

        // If the page was disposed during the awaits above, no timer is created, so nothing is
        // left to fire after teardown.
        if (disposed) return;
        // The first tick comes 30 seconds after initialisation, and then every 30 seconds. Timer
        // callbacks run on a thread-pool thread, so InvokeAsync moves the refresh onto the
        // component's dispatcher. StateHasChanged is needed because no UI event triggers a render
        // here.
        refreshTimer = new System.Threading.Timer(async _ =>
        {
            await InvokeAsync(async () =>
            {
                await RefreshOrders();
                StateHasChanged();
            });
        }, null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
    }

    /// <summary>
    /// Refreshes the four driver counts from the client's driver list. An unsuccessful result or a
    /// missing item list leaves the previous counts in place, and exceptions are swallowed.
    /// </summary>
    private async Task LoadDriverStats()
    {
        try
        {
            var result = await DeliveryDriverClient.GetAllAsync();
            if (result.IsSuccess && result.Data?.Items != null)
            {
                var drivers = result.Data.Items.ToList();
                totalDriversCount = drivers.Count;
                // Example: A is Available and active, B is Available and inactive, C is OnDelivery
                // and active, D is Offline and active. That gives total 4, available 1 (A), on
                // delivery 1 (C) and offline 2 (B and D).
                availableDriversCount = drivers.Count(d => d.Status == DriverStatus.Available && d.IsActive);
                onDeliveryDriversCount = drivers.Count(d => d.Status == DriverStatus.OnDelivery);
                offlineDriversCount = drivers.Count(d => d.Status == DriverStatus.Offline || !d.IsActive);
            }
        }
        catch
        {
            // Silently fail - driver stats is not critical
        }
    }

    /// <summary>
    /// Full load: the KDS setting, the active orders, the assignments, then the lane split. It
    /// calls StateHasChanged at the start so that the loading text appears at once when Retry
    /// triggers it. Exceptions from the order or settings clients are not caught here and go to the
    /// caller.
    /// </summary>
    private async Task LoadOrders()
    {
        isLoading = true;
        errorMessage = null;
        StateHasChanged();

        Guid? branchId = null;
        // An empty or unparsable branch id leaves branchId null. It is still passed to
        // GetActiveOrdersAsync as null, while the KDS fetch is skipped.
        if (!string.IsNullOrEmpty(AuthService.CurrentBranchId) && Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId))
        {
            branchId = parsedBranchId;
        }

        // Fetch KDS setting from branch config
        if (branchId.HasValue)
        {
            var kdsSettingsResult = await BranchSettingsClient.GetKdsSettingsAsync(branchId.Value);

            if (kdsSettingsResult.IsSuccess && kdsSettingsResult.Data != null)
            {
                kdsEnabled = kdsSettingsResult.Data.EnableKitchenDisplay;
            }
        }

        var result = await OrderClient.GetActiveOrdersAsync(branchId);
        if (result.IsSuccess && result.Data != null)
        {
            // Only orders whose Type is Delivery are kept. Each lane is ordered oldest first by
            // CreatedOn.
            var deliveryOrders = result.Data.Where(o => o.Type == OrderType.Delivery).ToList();
            preparingOrders = deliveryOrders
                .Where(o => o.Status == OrderStatus.Pending || o.Status == OrderStatus.Preparing || o.Status == OrderStatus.Confirmed)
                .OrderBy(o => o.CreatedOn).ToList();
            // With KDS on, only Ready orders are dispatchable. With KDS off, Pending, Preparing,
            // Confirmed and Ready all go into this list, while preparingOrders is still filled for
            // the empty check.
            readyOrders = kdsEnabled
                ? deliveryOrders.Where(o => o.Status == OrderStatus.Ready).OrderBy(o => o.CreatedOn).ToList()
                : deliveryOrders.Where(o => o.Status == OrderStatus.Pending || o.Status == OrderStatus.Preparing || o.Status == OrderStatus.Confirmed || o.Status == OrderStatus.Ready).OrderBy(o => o.CreatedOn).ToList();
            outForDeliveryOrders = deliveryOrders
                .Where(o => o.Status == OrderStatus.OutForDelivery)
                .OrderBy(o => o.CreatedOn).ToList();

            // Load assignments for all orders in the lists
            await LoadAssignmentsForOrders();

            // Split ready orders: those with a driver allocated move to the awaiting-driver lane
            assignedAwaitingOrders = readyOrders
                .Where(o => orderAssignments.ContainsKey(o.Id) && HasDriver(orderAssignments[o.Id]))
                .ToList();

            readyOrders = readyOrders
                .Where(o => !assignedAwaitingOrders.Contains(o))
                .ToList();
        }
        else
        {
            // On failure the lanes keep whatever they held before, but the error banner hides them
            // until a retry or refresh succeeds.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load delivery orders";
        }

        // No StateHasChanged here. The framework renders after OnInitializedAsync completes, and
        // after an event-callback handler such as Retry completes.
        isLoading = false;
    }

    /// <summary>
    /// Builds orderAssignments from the dashboard's pending, assigned and in-transit lists. A
    /// failure or exception keeps the previous map. Guid.TryParse returns false for a null or empty
    /// id, so the branch id here matches the one in LoadOrders.
    /// </summary>
    private async Task LoadAssignmentsForOrders()
    {
        try
        {
            // Get all dispatch assignments (pending, assigned, in transit) for current branch
            Guid? branchId = null;
            if (Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId))
            {
                branchId = parsedBranchId;
            }

            var result = await DeliveryClient.GetDashboardAsync(branchId);
            if (result.IsSuccess && result.Data != null)
            {
                // Grouping by OrderId keeps only the newest assignment per order. If an order has
                // a Pending assignment and a later Assigned one, the later one is kept and decides
                // which lane the order goes to.
                orderAssignments = result.Data.PendingDeliveries
                    .Concat(result.Data.AssignedDeliveries)
                    .Concat(result.Data.InTransitDeliveries)
                    .GroupBy(a => a.OrderId)
                    .ToDictionary(g => g.Key, g => g.OrderByDescending(a => a.CreatedOn).First());
            }
        }
        catch
        {
            // Assignments not critical
        }
    }

    /// <summary>
    /// Same lane rebuild as LoadOrders, but without the loading state and without re-reading the
    /// KDS setting, and it refreshes driver statistics too. Any exception is swallowed and the
    /// current lists stay on screen. It does not render by itself; callers or event-handler
    /// completion do.
    /// </summary>
    private async Task RefreshOrders()
    {
        try
        {
            Guid? branchId = null;
            if (!string.IsNullOrEmpty(AuthService.CurrentBranchId) && Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId))
            {
                branchId = parsedBranchId;
            }

            // Fetch orders and driver stats in parallel
            var ordersTask = OrderClient.GetActiveOrdersAsync(branchId);
            // Starting both tasks before awaiting lets the order fetch and the driver statistics
            // run concurrently.
            var refreshDriversTask = LoadDriverStats();
            await Task.WhenAll(ordersTask, refreshDriversTask);

            // ordersTask has already completed after WhenAll, so this await only unwraps its
            // result.
            var result = await ordersTask;
            if (result.IsSuccess && result.Data != null)
            {
                var deliveryOrders = result.Data.Where(o => o.Type == OrderType.Delivery).ToList();
                preparingOrders = deliveryOrders
                    .Where(o => o.Status == OrderStatus.Pending || o.Status == OrderStatus.Preparing || o.Status == OrderStatus.Confirmed)
                    .OrderBy(o => o.CreatedOn).ToList();
                readyOrders = kdsEnabled
                    ? deliveryOrders.Where(o => o.Status == OrderStatus.Ready).OrderBy(o => o.CreatedOn).ToList()
                    : deliveryOrders.Where(o => o.Status == OrderStatus.Pending || o.Status == OrderStatus.Preparing || o.Status == OrderStatus.Confirmed || o.Status == OrderStatus.Ready).OrderBy(o => o.CreatedOn).ToList();
                outForDeliveryOrders = deliveryOrders
                    .Where(o => o.Status == OrderStatus.OutForDelivery)
                    .OrderBy(o => o.CreatedOn).ToList();

                // Load assignments for all orders in the lists
                await LoadAssignmentsForOrders();

                // Split ready orders
                assignedAwaitingOrders = readyOrders
                    .Where(o => orderAssignments.ContainsKey(o.Id) && HasDriver(orderAssignments[o.Id]))
                    .ToList();
                readyOrders = readyOrders
                    .Where(o => !assignedAwaitingOrders.Contains(o))
                    .ToList();

                // A successful refresh clears any earlier banner, including one set by
                // MarkDelivered, so the columns come back on the next render.
                errorMessage = null;
            }
        }
        catch
        {
            // Retaining existing orders on error
        }
    }

    /// <summary>
    /// A dispatch assignment counts as having a driver once a driver or a third-party
    /// provider is allocated and the assignment is assigned or accepted.
    /// </summary>
    private static bool HasDriver(DeliveryAssignmentDto a) =>
        (a.Status == DeliveryStatus.Assigned || a.Status == DeliveryStatus.Accepted)
        && (a.DriverId.HasValue || a.ThirdPartyProvider.HasValue);

    private void SelectOrder(OrderDto order)
    {
        selectedOrder = order;
    }

    private void CloseOrderDetails()
    {
        selectedOrder = null;
    }

    /// <summary>
    /// The dialog receives these values as parameters on the render that follows the click handler.
    /// </summary>
    private void OpenDriverSelection(Guid orderId, string? orderNumber)
    {
        dispatchOrderId = orderId;
        dispatchOrderNumber = orderNumber;
        showDriverSelection = true;
    }

    /// <summary>
    /// The order number is looked up only in readyOrders. An order found elsewhere, such as an
    /// awaiting order opened from the modal, passes a null number to the dialog.
    /// </summary>
    private void DispatchOrder(Guid orderId)
    {
        var order = readyOrders.FirstOrDefault(o => o.Id == orderId);
        OpenDriverSelection(orderId, order?.OrderNumber);
    }

    /// <summary>
    /// The modal is cleared first, so only the driver dialog is visible afterwards.
    /// </summary>
    private void DispatchOrderAndClose(Guid orderId)
    {
        CloseOrderDetails();
        DispatchOrder(orderId);
    }

    /// <summary>
    /// Checks the order's current assignment on the server, not the local map. If that assignment
    /// already has a driver, the dialog shows an error and nothing changes. If it has none, the
    /// chosen driver is assigned to it. If there is no assignment, one is created and then the
    /// driver is assigned. Success hides the dialog and refreshes the board; failures keep the
    /// dialog open with the message.
    /// </summary>
    private async Task HandleDriverSelected(DriverSelectionDialog.DriverSelectionResult result)
    {
        try
        {
            // Check if an assignment already exists for this order
            var existing = await DeliveryClient.GetAssignmentByOrderIdAsync(result.OrderId);

            // An empty assignment id counts as no assignment, so the code takes the create path.
            if (existing.IsSuccess && existing.Data != null && existing.Data.Id != Guid.Empty)
            {
                if (HasDriver(existing.Data))
                {
                    driverSelectionDialog?.SetError($"{existing.Data.DriverName ?? "A driver"} already has this order. Refresh the board.");
                    StateHasChanged();
                    return;
                }

                // Assignment exists without a driver — assign the chosen driver
                var assignResult = await DeliveryClient.AssignDriverAsync(existing.Data.Id, result.DriverId);

                if (assignResult.IsSuccess)
                {
                    showDriverSelection = false;
                    driverSelectionDialog?.Close();
                    await RefreshOrders();
                }
                else
                {
                    driverSelectionDialog?.SetError(assignResult.Errors?.FirstOrDefault() ?? "Failed to assign driver");
                }
            }
            else
            {
                // No assignment exists yet — create one and assign the driver
                var createResult = await DeliveryClient.CreateAssignmentAsync(new CreateDeliveryAssignmentRequest
                {
                    OrderId = result.OrderId
                });

                if (createResult.IsSuccess && createResult.Data != null)
                {
                    var assignDriverResult = await DeliveryClient.AssignDriverAsync(createResult.Data.Id, result.DriverId);

                    if (assignDriverResult.IsSuccess)
                    {
                        showDriverSelection = false;
                        driverSelectionDialog?.Close();
                        await RefreshOrders();
                    }
                    else
                    {
                        driverSelectionDialog?.SetError(assignDriverResult.Errors?.FirstOrDefault() ?? "Failed to assign driver");
                    }
                }
                else
                {
                    driverSelectionDialog?.SetError(createResult.Errors?.FirstOrDefault() ?? "Failed to create delivery assignment");
                }
            }

            // Runs after every branch except the early return above, which renders by itself.
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // Any exception from the client calls is shown in the dialog, which stays open.
            driverSelectionDialog?.SetError($"Error: {ex.Message}");
            StateHasChanged();
        }
    }

    /// <summary>
    /// Finds the assignment by order id and marks it delivered. If the lookup or the call fails,
    /// the message goes to errorMessage, and the banner replaces the whole board until a refresh or
    /// Retry succeeds.
    /// </summary>
    private async Task MarkDelivered(Guid orderId)
    {
        var assignmentResult = await DeliveryClient.GetAssignmentByOrderIdAsync(orderId);
        if (!assignmentResult.IsSuccess || assignmentResult.Data == null)
        {
            errorMessage = "Delivery assignment not found for this order";
            StateHasChanged();
            return;
        }

        var deliverResult = await DeliveryClient.MarkAsDeliveredAsync(assignmentResult.Data.Id);
        if (deliverResult.IsSuccess)
        {
            // On success the delivered order is no longer expected among active orders, so the
            // refresh rebuilds the lanes without it.
            await RefreshOrders();
        }
        else
        {
            errorMessage = deliverResult.Errors?.FirstOrDefault() ?? "Failed to mark as delivered";
        }
        StateHasChanged();
    }

    /// <summary>
    /// Confirms that the driver has collected the order and refreshes the board.
    /// </summary>
    private async Task MarkPickedUp(DeliveryAssignmentDto assignment)
    {
        // Any pick-up in flight blocks new ones, even for a different assignment. StateHasChanged
        // runs before the await so that the button shows its disabled state right away.
        if (pickingUpId.HasValue) return;
        pickingUpId = assignment.Id;
        StateHasChanged();

        try
        {
            var result = await DeliveryClient.MarkAsPickedUpAsync(assignment.Id);

            if (result.IsSuccess)
            {
                // The snackbar text uses the driver name and order number from the render-time
                // assignment, with "Driver" as the fallback name.
                Snackbar.Add($"{assignment.DriverName ?? "Driver"} is on the way with #{assignment.OrderNumber}", Severity.Success);
                await RefreshOrders();
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Could not mark it as picked up", Severity.Error);
            }
        }
        catch
        {
            Snackbar.Add("Could not mark it as picked up", Severity.Error);
        }
        finally
        {
            // Cleared in finally, after the refresh, so success, failure and exceptions all
            // re-enable the buttons.
            pickingUpId = null;
            StateHasChanged();
        }
    }

    private async Task MarkPickedUpAndClose(DeliveryAssignmentDto assignment)
    {
        // The modal closes before the call starts; the outcome is reported only through the
        // snackbar.
        selectedOrder = null;
        await MarkPickedUp(assignment);
    }

    /// <summary>
    /// Unlike the pick-up variant, the modal closes only after MarkDelivered returns, whether or
    /// not the call succeeded.
    /// </summary>
    private async Task MarkDeliveredAndClose(Guid orderId)
    {
        await MarkDelivered(orderId);
        selectedOrder = null;
    }

    /// <summary>
    /// Treats the value as UTC, since it subtracts it from DateTime.UtcNow. 45 seconds gives "Just
    /// now", 59.9 minutes gives "59m", and 135 minutes gives "2h 15m". A future time gives a
    /// negative span, which also returns "Just now".
    /// </summary>
    private string GetElapsedTime(DateTime createdOn)
    {
        var elapsed = DateTime.UtcNow - createdOn;
        if (elapsed.TotalMinutes < 1) return "Just now";
        if (elapsed.TotalMinutes < 60) return $"{(int)elapsed.TotalMinutes}m";
        return $"{(int)elapsed.TotalHours}h {elapsed.Minutes}m";
    }

    /// <summary>
    /// Only Ready and OutForDelivery get a badge colour class. Other statuses get an empty string,
    /// which leaves the plain badge style.
    /// </summary>
    private string GetStatusClass(OrderStatus status) => status switch
    {
        OrderStatus.Ready => "ready",
        OrderStatus.OutForDelivery => "out-for-delivery",
        _ => ""
    };

    /// <summary>
    /// Statuses other than the two mapped ones show their enum name as written.
    /// </summary>
    private string GetStatusText(OrderStatus status) => status switch
    {
        OrderStatus.Ready => "Ready for Pickup",
        OrderStatus.OutForDelivery => "Out for Delivery",
        _ => status.ToString()
    };

    /// <summary>
    /// The flag covers a Dispose that happens while OnInitializedAsync is still awaiting. Disposing
    /// the timer stops future ticks, though a callback that has already started can still run.
    /// </summary>
    public void Dispose()
    {
        disposed = true;
        refreshTimer?.Dispose();
    }

    /// <summary>
    /// A style element in the page body is not scoped to this component, so these class rules apply
    /// to the whole document while the page is shown. Below 768px wide, the three columns and the
    /// modal's info grid collapse to a single column.
    /// </summary>
    private const string PageStyles = """
        <style>
            .delivery-layout {
                padding: 1rem;
                max-width: 1400px;
                margin: 0 auto;
            }

            .delivery-header {
                margin-bottom: 1.5rem;
            }

            .delivery-header h1 {
                margin: 0;
                font-size: 1.5rem;
                color: var(--text-primary);
            }

            .header-subtitle {
                margin: 0.25rem 0 1rem 0;
                color: var(--text-secondary);
                font-size: 0.875rem;
            }

            /* Driver Stats Panel */
            .driver-stats-panel {
                display: flex;
                gap: 1rem;
                margin-bottom: 1rem;
                flex-wrap: wrap;
            }

            .driver-stat {
                display: flex;
                align-items: center;
                gap: 0.5rem;
                background: var(--surface-color);
                padding: 0.75rem 1rem;
                border-radius: 8px;
                min-width: 120px;
            }

            .driver-stat-icon {
                font-size: 1.25rem;
            }

            .driver-stat-value {
                font-size: 1.5rem;
                font-weight: 700;
                color: var(--text-primary);
            }

            .driver-stat-label {
                font-size: 0.75rem;
                color: var(--text-secondary);
            }

            .driver-stat.available {
                background: #e8f5e9;
                border: 1px solid #4caf50;
            }

            .driver-stat.available .driver-stat-value {
                color: #2e7d32;
            }

            .driver-stat.on-delivery {
                background: #e3f2fd;
                border: 1px solid #2196f3;
            }

            .driver-stat.on-delivery .driver-stat-value {
                color: #1565c0;
            }

            .driver-stat.offline {
                background: #fafafa;
                border: 1px solid #9e9e9e;
            }

            .driver-stat.offline .driver-stat-value {
                color: #616161;
            }

            .driver-stat.total {
                background: #f3e5f5;
                border: 1px solid #9c27b0;
            }

            .driver-stat.total .driver-stat-value {
                color: #7b1fa2;
            }

            .delivery-stats {
                display: flex;
                gap: 1rem;
                margin-bottom: 1rem;
            }

            .stat {
                background: var(--surface-color);
                padding: 0.5rem 1rem;
                border-radius: 8px;
                font-size: 0.875rem;
            }

            .stat strong {
                color: var(--primary-color);
            }

            .stat.preparing {
                background: #fff3e0;
                border: 1px solid #ff9800;
            }

            .stat.preparing strong {
                color: #e65100;
            }

            .delivery-columns {
                display: grid;
                grid-template-columns: repeat(3, 1fr);
                gap: 1rem;
            }

            .delivery-column {
                background: var(--surface-color);
                border-radius: 12px;
                padding: 1rem;
                min-height: 400px;
            }

            .column-header {
                margin: 0 0 0.25rem 0;
                font-size: 1rem;
                font-weight: 600;
            }

            .column-header.ready {
                color: var(--success-color);
            }

            .column-header.assigned {
                color: #1565c0;
            }

            .column-header.out-for-delivery {
                color: var(--warning-color);
            }

            .stat.assigned {
                background: #e3f2fd;
                border: 1px solid #2196f3;
            }

            .stat.assigned strong {
                color: #1565c0;
            }

            .driver-info.awaiting {
                background: #fff3e0;
                border: 1px solid #ff9800;
            }

            .driver-info.awaiting .driver-name {
                color: #e65100;
            }

            .column-subtitle {
                margin: 0 0 1rem 0;
                font-size: 0.75rem;
                color: var(--text-secondary);
            }

            .orders-container {
                display: flex;
                flex-direction: column;
                gap: 0.75rem;
            }

            .delivery-card {
                background: white;
                border-radius: 8px;
                padding: 0.75rem;
                box-shadow: 0 1px 3px rgba(0,0,0,0.1);
                cursor: pointer;
                transition: transform 0.2s, box-shadow 0.2s;
            }

            .delivery-card:hover {
                transform: translateY(-2px);
                box-shadow: 0 4px 12px rgba(0,0,0,0.15);
            }

            .card-header {
                display: flex;
                justify-content: space-between;
                align-items: center;
                margin-bottom: 0.5rem;
            }

            .order-number {
                font-weight: 600;
                color: var(--primary-color);
            }

            .order-time {
                font-size: 0.75rem;
                color: var(--text-secondary);
            }

            .customer-name {
                font-size: 0.875rem;
                color: var(--text-primary);
                margin-bottom: 0.25rem;
            }

            .item-count {
                font-size: 0.75rem;
                color: var(--text-secondary);
            }

            .order-total {
                font-weight: 600;
                color: var(--text-primary);
                margin: 0.5rem 0;
            }

            .paid-indicator {
                display: inline-block;
                background: var(--success-color);
                color: white;
                padding: 0.125rem 0.5rem;
                border-radius: 4px;
                font-size: 0.625rem;
                font-weight: 600;
                margin-bottom: 0.5rem;
            }

            .driver-info {
                display: flex;
                align-items: center;
                gap: 0.5rem;
                background: #e3f2fd;
                padding: 0.5rem;
                border-radius: 6px;
                margin: 0.5rem 0;
                font-size: 0.8rem;
            }

            .driver-icon {
                font-size: 1rem;
            }

            .driver-name {
                font-weight: 600;
                color: #1565c0;
            }

            .driver-phone {
                color: var(--text-secondary);
                font-size: 0.75rem;
            }

            .dispatch-time {
                font-size: 0.7rem;
                color: var(--text-secondary);
                font-style: italic;
                margin-bottom: 0.25rem;
            }

            .card-actions {
                margin-top: 0.5rem;
            }

            .btn-dispatch, .btn-complete {
                width: 100%;
                padding: 0.5rem;
                border: none;
                border-radius: 6px;
                font-weight: 500;
                cursor: pointer;
                transition: background 0.2s;
            }

            .btn-dispatch {
                background: var(--warning-color);
                color: white;
            }

            .btn-dispatch:hover {
                background: #e65100;
            }

            .btn-complete {
                background: var(--success-color);
                color: white;
            }

            .btn-complete:hover {
                background: #1b5e20;
            }

            .empty-column {
                text-align: center;
                padding: 2rem;
                color: var(--text-secondary);
                font-size: 0.875rem;
            }

            .no-orders-message {
                text-align: center;
                padding: 2rem;
                color: var(--text-secondary);
                margin-top: 1rem;
            }

            .no-orders-message .hint {
                font-size: 0.875rem;
                margin-top: 0.5rem;
            }

            .error-message {
                background: var(--error-color);
                color: white;
                padding: 1rem;
                border-radius: 8px;
                margin-bottom: 1rem;
            }

            .loading {
                text-align: center;
                padding: 2rem;
                color: var(--text-secondary);
            }

            .btn-secondary {
                background: var(--surface-color);
                color: var(--text-primary);
                border: 1px solid var(--border-color);
                padding: 0.5rem 1rem;
                border-radius: 6px;
                cursor: pointer;
            }

            /* Modal styles */
            .modal-overlay {
                position: fixed;
                top: 0;
                left: 0;
                right: 0;
                bottom: 0;
                background: rgba(0, 0, 0, 0.5);
                display: flex;
                align-items: center;
                justify-content: center;
                z-index: 1000;
            }

            .modal-content {
                background: white;
                border-radius: 12px;
                width: 90%;
                max-width: 500px;
                max-height: 80vh;
                overflow-y: auto;
                padding: 1.5rem;
            }

            .modal-header {
                display: flex;
                justify-content: space-between;
                align-items: center;
                margin-bottom: 1rem;
            }

            .modal-header h2 {
                margin: 0;
                font-size: 1.25rem;
            }

            .btn-close {
                background: none;
                border: none;
                font-size: 1.25rem;
                cursor: pointer;
                color: var(--text-secondary);
            }

            .delivery-info {
                display: grid;
                grid-template-columns: 1fr 1fr;
                gap: 1rem;
                margin-bottom: 1rem;
            }

            .info-section h4 {
                margin: 0 0 0.5rem 0;
                font-size: 0.75rem;
                text-transform: uppercase;
                color: var(--text-secondary);
            }

            .info-section p {
                margin: 0.25rem 0;
                font-size: 0.875rem;
            }

            .status-badge {
                padding: 0.125rem 0.5rem;
                border-radius: 4px;
                font-size: 0.75rem;
                font-weight: 500;
            }

            .status-badge.ready {
                background: var(--success-light);
                color: var(--success-color);
            }

            .status-badge.out-for-delivery {
                background: var(--warning-light);
                color: var(--warning-color);
            }

            .paid-badge {
                color: var(--success-color);
                font-weight: 600;
            }

            .unpaid-badge {
                color: var(--warning-color);
                font-weight: 500;
            }

            .order-items {
                margin-bottom: 1rem;
            }

            .order-item {
                display: flex;
                gap: 0.5rem;
                padding: 0.5rem 0;
                border-bottom: 1px solid var(--border-color);
            }

            .item-qty {
                color: var(--primary-color);
                font-weight: 500;
                min-width: 40px;
            }

            .item-name {
                flex: 1;
            }

            .item-price {
                font-weight: 500;
            }

            .item-notes {
                font-size: 0.75rem;
                color: var(--text-secondary);
                font-style: italic;
                padding-left: 40px;
            }

            .order-notes {
                background: var(--surface-color);
                padding: 0.75rem;
                border-radius: 8px;
                margin-bottom: 1rem;
            }

            .order-notes h4 {
                margin: 0 0 0.5rem 0;
                font-size: 0.875rem;
            }

            .order-notes p {
                margin: 0;
                font-size: 0.875rem;
            }

            .modal-actions {
                display: flex;
                gap: 0.5rem;
                justify-content: flex-end;
            }

            .modal-actions .btn-dispatch,
            .modal-actions .btn-complete {
                width: auto;
                padding: 0.5rem 1rem;
            }

            @media (max-width: 768px) {
                .delivery-columns {
                    grid-template-columns: 1fr;
                }

                .delivery-info {
                    grid-template-columns: 1fr;
                }
            }
        </style>
        """;
}
