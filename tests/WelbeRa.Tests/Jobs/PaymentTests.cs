/*
 * Exercises the payment page through bUnit against a running API, checking results both in the
 * server's copy of each order and in the text captured by app.Printer. Each online test creates a
 * real order with KitchenTests.SendToKitchenAsync and renders Payment with its popover and dialog
 * providers. It then presses buttons by their visible text, retrying inside WaitForAssertion until
 * dialogs or results appear. The offline test sets app.ApiStopped, creates and pays an order held
 * in OfflineOrderBook, then restores the API, runs PosSyncEngine and expects the server to show
 * the order paid. Because every test in the collection shares one AppFixture, ApiStopped is always
 * reset in a finally block.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.MenuItems;

namespace WelbeRa.Tests;

/// <summary>
/// Tests in this xUnit collection share one AppFixture instance and are not run in parallel with
/// each other.
/// </summary>
[Collection(AppCollection.Name)]
public class PaymentTests(AppFixture app)
{
    /// <summary>
    /// Longer than bUnit's default wait, because these assertions wait on HTTP round trips to the
    /// API and on printing.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>An order another till sent to the server (burgers at 2.750), with its id and number.</summary>
    private async Task<(Guid Id, string Number)> ServerOrderAsync(HttpClient api, decimal burgers)
    {
        // SendToKitchenAsync returns only the order number, so the id is found by matching that
        // number in the branch's active orders; Single throws unless exactly one active order has
        // it.
        var number = await KitchenTests.SendToKitchenAsync(api, burgers);
        var active = await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/active?branchId={AppFixture.MainBranch}");
        return (active.EnumerateArray().Single(o => o.GetProperty("orderNumber").GetString() == number).GetProperty("id").GetGuid(), number);
    }

    /// <summary>The page with the providers its dialogs open in.</summary>
    private static (IRenderedComponent<Payment> Page, IRenderedComponent<MudDialogProvider> Dialogs) Open(BunitContext ui, Guid id)
    {
        // Dialogs render inside MudDialogProvider rather than in the page's own markup, so tests
        // must search the returned dialogs component for dialog buttons.
        ui.Render<MudPopoverProvider>();
        var dialogs = ui.Render<MudDialogProvider>();
        var page = ui.Render<Payment>(p => p.Add(x => x.OrderId, id));
        // Buttons are pressed only after "Amount due" appears in the markup, so callers never act
        // on a page that is still loading its order.
        page.WaitForAssertion(() => Assert.Contains("Amount due", page.Markup), Wait);
        return (page, dialogs);
    }

    /// <summary>
    /// The button text must match exactly after trimming; First throws when nothing matches, which
    /// is what lets callers retry a press inside WaitForAssertion until a dialog has rendered.
    /// </summary>
    private static void Press(IRenderedComponent<IComponent> where, string text) =>
        where.FindAll("button").First(b => b.TextContent.Trim() == text).Click();

    [Fact]
    public async Task A_server_order_split_in_two_is_paid_part_by_part_then_its_receipt_prints_and_the_page_returns_to_new_order()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        // Two burgers at 2.750 make a 5.500 order, which the default split divides into two parts
        // of 2.750.
        var (id, number) = await ServerOrderAsync(api, 2);
        var (page, dialogs) = Open(ui, id);

        Press(page, "Split bill");
        // The dialog opens asynchronously, so the press is retried until its start button exists.
        dialogs.WaitForAssertion(() => Press(dialogs, "Start Split Payment"), Wait);
        page.WaitForAssertion(() => Assert.Contains("Split: 2 part(s) left, this one KD2.750", page.Markup));
        Press(page, "KNET");
        Press(page, "Pay");
        page.WaitForAssertion(() => Assert.Contains("Split: 1 part(s) left", page.Markup), Wait);
        // After the first part is paid, the server order must still be unpaid, because one part of
        // the split remains.
        Assert.False((await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/{id}")).GetProperty("isPaid").GetBoolean());
        // Paying the last part completes the order, after which the page navigates to /new-order.
        Press(page, "Pay");

        var navigation = ui.Services.GetRequiredService<NavigationManager>();
        page.WaitForAssertion(() => Assert.EndsWith("/new-order", navigation.Uri), Wait);
        // The receipt can arrive after navigation, so the printer output is polled until a receipt
        // naming this order appears.
        await KitchenTests.Until(() => app.Printer.Texts.Any(t => t.Contains("Order #:") && t.Contains(number)));
        var paid = await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/{id}");
        Assert.True(paid.GetProperty("isPaid").GetBoolean());
        // Each part of the split is recorded as its own payment, giving two in total.
        Assert.Equal(2, paid.GetProperty("payments").GetArrayLength());
    }

    [Fact]
    public async Task By_item_an_item_of_a_guest_dropped_from_the_split_goes_back_to_guest_one_so_the_parts_cover_the_order()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var (id, _) = await ServerOrderAsync(api, 2);
        var (page, dialogs) = Open(ui, id);

        Press(page, "Split bill");
        dialogs.WaitForAssertion(() => dialogs.FindAll("button").First(b => b.TextContent.Contains("Split by Items")).Click(), Wait);
        // The order is divided among three guests, one item is moved to guest 3, and then the
        // count drops to two, which removes guest 3.
        Press(dialogs, "3");
        var guest = dialogs.FindComponent<MudSelect<int>>();
        // The value is set through the select's ValueChanged callback rather than by opening its
        // popover list, and is run on the renderer's dispatcher.
        await guest.InvokeAsync(() => guest.Instance.ValueChanged.InvokeAsync(3));
        Press(dialogs, "2");
        Press(dialogs, "Start Split Payment");

        // Both burgers, 2 × 2.750 = 5.500, end up in a single part, which shows that the dropped
        // guest's item went back to guest one rather than being lost.
        page.WaitForAssertion(() => Assert.Contains("Split: 1 part(s) left, this one KD5.500", page.Markup), Wait);
    }

    [Fact]
    public async Task A_void_asks_for_a_reason_and_a_manager_pin_refuses_a_wrong_pin_and_voids_the_server_order_with_its_slip()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var (id, number) = await ServerOrderAsync(api, 20);
        var (page, dialogs) = Open(ui, id);

        Press(page, "Void order");
        // "Test order" is picked as the void reason; the manager approval step appears only after
        // a reason is chosen.
        dialogs.WaitForAssertion(() => Press(dialogs, "Test order"), Wait);
        dialogs.WaitForAssertion(() => Assert.Contains("Manager approval required", dialogs.Markup));
        // A wrong PIN is entered first; the refusal message must appear while the dialog stays
        // open, so the same password field can be filled again.
        dialogs.Find("input[type=password]").Input("9999");
        Press(dialogs, "Void Order");
        dialogs.WaitForAssertion(() => Assert.Contains("The manager PIN is not correct.", dialogs.Markup), Wait);
        dialogs.Find("input[type=password]").Input("1234");
        Press(dialogs, "Void Order");

        var navigation = ui.Services.GetRequiredService<NavigationManager>();
        page.WaitForAssertion(() => Assert.EndsWith("/new-order", navigation.Uri), Wait);
        var voided = await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/{id}");
        Assert.Equal("Voided", voided.GetProperty("status").GetString());
        Assert.Equal("Test order", voided.GetProperty("cancellationReason").GetString());
        // The void slip must carry the order number, the reason and the name of the approving
        // manager.
        await KitchenTests.Until(() => app.Printer.Texts.Any(t => t.Contains("VOID RECEIPT") && t.Contains($"Order #: {number}")
            && t.Contains("Test order") && t.Contains("Approved By: Layla Hassan")));
    }

    [Fact]
    public async Task Offline_a_cash_payment_is_held_on_the_till_from_unsynced_pay_and_the_server_shows_the_order_paid_once_it_is_back()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var branch = Guid.Parse(AppFixture.MainBranch);
        var day = await ui.Services.GetRequiredService<IBusinessDayClient>().GetOpenBusinessDayAsync(branch);
        // The business day and drawer are saved locally because the offline order book has no
        // server to ask for them once the API is stopped.
        await ui.Services.GetRequiredService<LocalDatabaseService>().SaveSetupStateAsync(new CachedSetupState
        {
            BranchId = branch, BusinessDayId = day.Data!.Id, DrawerId = Guid.Parse("dd000000-0000-4000-8000-000000000001"), ConfirmedAt = DateTime.UtcNow
        });
        // Stored while online, as the background refresh stores them.
        var stored = ui.Services.GetRequiredService<BranchDataCache>();
        await stored.GetPaymentMethodsAsync(branch);
        await stored.GetPrintersAsync(branch);
        var connectivity = ui.Services.GetRequiredService<ConnectivityService>();
        var navigation = ui.Services.GetRequiredService<NavigationManager>();

        // From here the fixture's API refuses calls; the finally block turns it back on so later
        // tests in the collection aren't left offline.
        app.ApiStopped = true;
        WelbeRa.Shared.Models.POS.Orders.OrderDto order;
        try
        {
            // The app must notice the outage before the order is created, so that the order goes
            // to the local book.
            await connectivity.CheckNowAsync();
            order = await ui.Services.GetRequiredService<OfflineOrderBook>().CreateOrderAsync(new OfflineSale
            {
                Type = OrderType.TakeAway,
                Items = [new CartItem { MenuItem = new MenuItemDto { Id = Guid.Parse("1e000000-0000-4000-8000-000000000001"), Name = "Hummus", Price = 1.25m } }]
            }, false);
            var unsynced = ui.Render<Unsynced>();
            // On the Unsynced page, Pay for the held order navigates to that order's payment page.
            unsynced.WaitForAssertion(() => Press(unsynced, "Pay"), Wait);
            Assert.EndsWith($"/payment/{order.Id}", navigation.Uri);

            var (page, _) = Open(ui, order.Id);
            // The payment page has to mark the order as held on this device, since the server
            // doesn't yet know it.
            Assert.Contains("held on this POS device", page.Markup);
            Press(page, "Pay");
            page.WaitForAssertion(() => Assert.EndsWith("/new-order", navigation.Uri), Wait);
            // Payment taken offline is recorded in the local order book, and the receipt still
            // prints.
            Assert.True((await ui.Services.GetRequiredService<OfflineOrderBook>().GetOrderAsync(order.Id))!.IsPaid);
            await KitchenTests.Until(() => app.Printer.Texts.Any(t => t.Contains("Order #:") && t.Contains(order.OrderNumber)));
        }
        finally
        {
            app.ApiStopped = false;
        }

        // Once the API is back, connectivity is rechecked and a sync is forced rather than waiting
        // for one, so the server copy can be read right away.
        await connectivity.CheckNowAsync();
        await ui.Services.GetRequiredService<PosSyncEngine>().SyncNowAsync();
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var held = await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/{order.Id}");
        Assert.True(held.GetProperty("isPaid").GetBoolean());
        // On the server the synced order is both paid and completed.
        Assert.Equal("Completed", held.GetProperty("status").GetString());
    }
}
