/*
 * Shows the current branch's offline-held orders and the outbox entries whose status is Rejected,
 * and lets staff send pending changes now, retry a rejected order, reprint a receipt, add items or
 * go to payment. LoadAsync rebuilds both lists from the offline order book and the local database.
 * It runs once on initialisation and again whenever the sync engine or the order book raises a
 * change event. Dispose removes the handlers that OnInitializedAsync adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(MainLayout))]
public partial class Unsynced : IDisposable
{
    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;
    [Inject] OrderPrintService PrintService { get; set; } = default!;
    [Inject] CurrencyService CurrencyService { get; set; } = default!;
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] ConnectivityService Connectivity { get; set; } = default!;
    [Inject] LocalDatabaseService LocalDb { get; set; } = default!;
    [Inject] OfflineOrderBook OfflineOrders { get; set; } = default!;
    [Inject] PosSyncEngine SyncEngine { get; set; } = default!;

    bool isLoading = true;
    List<OrderDto> heldOrders = new();
    /// <summary>
    /// Entries are grouped by order id and number, so each rejected order shows once with all of
    /// its entries.
    /// </summary>
    Dictionary<(Guid OrderId, string Number), List<OutboxEntry>> refused = new();

    protected override async Task OnInitializedAsync()
    {
        SyncEngine.StateChanged += OnChanged;
        OfflineOrders.Changed += OnChanged;
        await LoadAsync();
    }

    /// <summary>
    /// The events may fire outside the renderer's context, so the reload and re-render are
    /// dispatched through InvokeAsync without awaiting the result.
    /// </summary>
    void OnChanged()
        => _ = InvokeAsync(async () => { await LoadAsync(); StateHasChanged(); });

    async Task LoadAsync()
    {
        try
        {
            // If the branch id is not a valid GUID, the held list is empty instead of throwing.
            // Otherwise the newest orders come first.
            heldOrders = Guid.TryParse(AuthService.CurrentBranchId, out var branchId)
                ? (await OfflineOrders.GetOrdersAsync(branchId))
                    .OrderByDescending(o => o.CreatedOn).ToList()
                : new List<OrderDto>();

            var waiting = await LocalDb.GetOutboxEntriesAsync(OutboxStatus.Rejected);
            refused = waiting
                .GroupBy(e => (e.OrderId, e.OrderNumber))
                .ToDictionary(g => g.Key, g => g.ToList());
        }
        finally
        {
            // Clears the loading flag even when a load throws; the exception itself still
            // propagates.
            isLoading = false;
        }
    }

    async Task SendNow()
    {
        await SyncEngine.SyncNowAsync();
        // Reloads directly so the lists match the state left once the sync call returns.
        await LoadAsync();
    }

    async Task Retry(Guid orderId)
    {
        await SyncEngine.RetryOrderAsync(orderId);
        // Only reports that the retry was requested; this method does not reload the lists itself.
        Snackbar.Add("Sending the order again", Severity.Info);
    }

    async Task Reprint(OrderDto order)
    {
        var result = await PrintService.PrintOrderReceiptAsync(order);
        Snackbar.Add(result.Success ? "Receipt printed" : result.ErrorMessage ?? "Print failed",
            result.Success ? Severity.Success : Severity.Error);
    }

    void AddItems(OrderDto order)
        => Navigation.NavigateTo($"/menu?orderId={order.Id}");

    void Pay(OrderDto order)
        => Navigation.NavigateTo($"/payment/{order.Id}");

    /// <summary>
    /// An order stays open until it is Completed or Voided, so a fully paid order can still be
    /// open.
    /// </summary>
    static bool IsOpen(OrderDto order)
        => order.Status is not (OrderStatus.Completed or OrderStatus.Voided);

    /// <summary>
    /// Status is checked first, so a paid Completed order shows "Completed". After that, IsPaid
    /// wins over PaidAmount: a PaidAmount of 5 on an unpaid order gives "Part paid".
    /// </summary>
    static string StatusText(OrderDto order)
        => order.Status switch
        {
            OrderStatus.Completed => "Completed",
            OrderStatus.Voided => "Voided",
            _ when order.IsPaid => "Paid",
            _ when order.PaidAmount > 0 => "Part paid",
            _ => "Unpaid"
        };

    /// <summary>
    /// Kinds without a label fall back to the enum name.
    /// </summary>
    static string Describe(PosSyncEntryKind kind) => kind switch
    {
        PosSyncEntryKind.CreateOrder => "New order",
        PosSyncEntryKind.AddItems => "Items added",
        PosSyncEntryKind.UpdateItemQuantity => "Quantity changed",
        PosSyncEntryKind.VoidItem => "Item voided",
        PosSyncEntryKind.AddPayment => "Payment",
        PosSyncEntryKind.CancelOrder => "Order voided",
        _ => kind.ToString()
    };

    /// <summary>
    /// Without unsubscribing, the services would keep calling reload and render on this page after
    /// it is gone.
    /// </summary>
    public void Dispose()
    {
        SyncEngine.StateChanged -= OnChanged;
        OfflineOrders.Changed -= OnChanged;
    }
}
