/*
 * Builds orders through the real pages, Tables, SelectCustomer, SelectAddress and Menu, all
 * sharing one CartState. It sends each order and reads back what the server stored. SendAsync
 * relies on Menu navigating to /payment/{id} after a send, and takes the id from the last URI
 * segment. The dine-in test turns on kitchen auto-print and checks the ticket text. The offline
 * test stops the API, sends an order that is held on the till, and retries sync until the server
 * has it. Both shared switches, auto-print and ApiStopped, are restored in finally blocks because
 * every test in the collection shares one AppFixture.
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
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class TakingOrderTests(AppFixture app)
{
    /// <summary>
    /// Unlike Press in PaymentTests, this matches any element whose text contains the given string,
    /// takes the first match, and clicks on the renderer's dispatcher.
    /// </summary>
    private static Task Click<T>(IRenderedComponent<T> page, string selector, string text) where T : IComponent =>
        page.InvokeAsync(() => page.FindAll(selector).First(e => e.TextContent.Contains(text)).ClickAsync(new()));

    private static IRenderedComponent<Menu> OpenMenu(BunitContext ui, CartState cart)
    {
        var menu = ui.Render<Menu>(p => p.Add(x => x.CartState, cart));
        // The menu counts as loaded once at least one item card has rendered; Find throws until
        // then, so it is retried.
        menu.WaitForAssertion(() => menu.Find(".item-card"), TimeSpan.FromSeconds(10));
        return menu;
    }

    /// <summary>Sends the cart and reads the order the page went on to pay, as the server holds it.</summary>
    private async Task<JsonElement> SendAsync(BunitContext ui, IRenderedComponent<Menu> menu)
    {
        var navigation = ui.Services.GetRequiredService<NavigationManager>();
        await Click(menu, "button", "Send order");
        menu.WaitForAssertion(() => Assert.Contains("/payment/", navigation.Uri), TimeSpan.FromSeconds(10));
        using var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        // The id is taken from the last segment of the payment URI; the manager client is disposed
        // once the order has been read.
        return await api.GetFromJsonAsync<JsonElement>("api/pos/orders/" + navigation.Uri.Split('/').Last());
    }

    [Fact]
    public async Task A_dine_in_order_at_a_table_with_a_modified_item_and_an_edited_line_reaches_the_server()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var dialogs = ui.Render<MudDialogProvider>();
        var cart = new CartState();
        var tables = ui.Render<Tables>(p => p.Add(x => x.CartState, cart));
        tables.WaitForAssertion(() => tables.Find(".table-card"), TimeSpan.FromSeconds(10));
        // The guest count is set to 3 through the numeric field's callback before a table is
        // chosen.
        await tables.InvokeAsync(() => tables.FindComponent<MudNumericField<int>>().Instance.ValueChanged.InvokeAsync(3));
        await Click(tables, ".table-card", "Table 6");

        var menu = OpenMenu(ui, cart);
        await Click(menu, "button", "Mains");
        await Click(menu, ".item-card", "Classic Burger");
        await Click(dialogs, ".modifier-tile", "Avocado");
        await Click(dialogs, "button", "Add to Order");
        await Click(menu, "button", "Starters");
        await Click(menu, ".item-card", "Hummus");
        // Clicking the Hummus cart line opens its edit dialog, where + raises the quantity from 1
        // to 2 and a note is added.
        await Click(menu, ".cart-line", "Hummus");
        await Click(dialogs, ".edit-qty-btn", "+");
        await dialogs.InvokeAsync(() => dialogs.FindComponent<MudTextField<string>>().Instance.ValueChanged.InvokeAsync("no garlic"));
        await Click(dialogs, "button", "Save");
        // Auto-print on, as the signed-in layout and /kitchen-settings set it.
        var autoPrint = ui.Services.GetRequiredService<IKitchenAutoPrintService>();
        // Auto-print is started and turned on here, and turned off in finally, so other tests
        // don't get kitchen tickets.
        await autoPrint.StartAsync();
        await autoPrint.SetAutoPrintEnabledAsync(true);
        JsonElement order;
        try
        {
            order = await SendAsync(ui, menu);
            var ticket = $"Order: {order.GetProperty("orderNumber").GetString()}";
            // Kitchen tickets are headed "Order: " followed by the number; the matching ticket
            // must also list the modifier and the note.
            await KitchenTests.Until(() => app.Printer.Texts.Any(t => t.Contains(ticket)));
            Assert.Contains(app.Printer.Texts, t => t.Contains(ticket) && t.Contains("+ Avocado") && t.Contains("no garlic"));
        }
        finally
        {
            await autoPrint.SetAutoPrintEnabledAsync(false);
        }

        Assert.Equal("Table 6", order.GetProperty("tableName").GetString());
        Assert.Equal(3, order.GetProperty("guestCount").GetInt32());
        var lines = order.GetProperty("items").EnumerateArray().ToList();
        Assert.Equal("Avocado", lines[0].GetProperty("modifiers")[0].GetProperty("name").GetString());
        Assert.Equal((2m, "no garlic"), (lines[1].GetProperty("quantity").GetDecimal(), lines[1].GetProperty("notes").GetString()));
        // Burger 2.75 + avocado 0.5 + two hummus at 1.25 gives 5.75.
        Assert.Equal(2.75m + 0.5m + 2 * 1.25m, order.GetProperty("totalAmount").GetDecimal());
        // Sending clears the shared cart.
        Assert.Empty(cart.Items);
    }

    [Fact]
    public async Task A_delivery_order_carries_the_customer_found_by_phone_and_their_address()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        ui.Render<MudPopoverProvider>();
        var cart = new CartState();
        cart.SetOrderType(OrderType.Delivery);
        var customers = ui.Render<SelectCustomer>(p => p.Add(x => x.CartState, cart));
        customers.Find("input").Input("5000 1234");
        // The phone number typed above is what the search matches customers by.
        await Click(customers, "button", "Search");
        customers.WaitForAssertion(() => customers.Find(".customer-card"), TimeSpan.FromSeconds(10));
        await Click(customers, ".customer-card", "Fatima Al-Ali");

        // SelectAddress needs the customer id the previous step stored in the cart; the
        // null-forgiving operator assumes a customer was selected.
        var address = ui.Render<SelectAddress>(p => p.Add(x => x.CustomerId, cart.SelectedCustomerId!.Value).Add(x => x.CartState, cart));
        address.WaitForAssertion(() => address.Find(".address-card"), TimeSpan.FromSeconds(10));
        await Click(address, "button", "Continue with Selected Address");
        var menu = OpenMenu(ui, cart);
        await Click(menu, ".item-card", "Lentil Soup");
        var order = await SendAsync(ui, menu);

        Assert.Equal("Delivery", order.GetProperty("type").GetString());
        Assert.Equal("Fatima Al-Ali", order.GetProperty("customerName").GetString());
        // The address picked on SelectAddress must be stored on the server order as
        // deliveryAddressId.
        Assert.Equal(Guid.Parse("ad000000-0000-4000-8000-000000000001"), order.GetProperty("deliveryAddressId").GetGuid());
    }

    [Fact]
    public async Task A_take_away_sent_while_the_api_is_stopped_is_held_on_the_till_and_reaches_the_server_when_it_is_back()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var day = await ui.Services.GetRequiredService<IBusinessDayClient>().GetOpenBusinessDayAsync(Guid.Parse(AppFixture.MainBranch));
        // Setup state is saved without a drawer, which is enough for the offline book to take the
        // order.
        await ui.Services.GetRequiredService<LocalDatabaseService>().SaveSetupStateAsync(
            new CachedSetupState { BranchId = Guid.Parse(AppFixture.MainBranch), BusinessDayId = day.Data!.Id, ConfirmedAt = DateTime.UtcNow });
        var connectivity = ui.Services.GetRequiredService<ConnectivityService>();
        var cart = new CartState();
        cart.SetOrderType(OrderType.TakeAway);
        var menu = OpenMenu(ui, cart);
        var navigation = ui.Services.GetRequiredService<NavigationManager>();

        app.ApiStopped = true;
        try
        {
            await connectivity.CheckNowAsync();
            await Click(menu, ".item-card", "Hummus");
            await Click(menu, "button", "Send order");
            // Even with the API stopped, sending still navigates to /payment/ using an id the till
            // created.
            menu.WaitForAssertion(() => Assert.Contains("/payment/", navigation.Uri), TimeSpan.FromSeconds(10));
        }
        finally
        {
            app.ApiStopped = false;
        }
        var id = Guid.Parse(navigation.Uri.Split('/').Last());
        // The local book must report the order as not yet sent.
        Assert.True(await ui.Services.GetRequiredService<OfflineOrderBook>().HasUnsentChangesAsync(id));

        // This recheck lets the app see that the API is back, which may start a sync on its own.
        await connectivity.CheckNowAsync();
        using var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        // A round the engine started by itself may hold the sync for a moment.
        for (var i = 0; i < 50 && !(await api.GetAsync($"api/pos/orders/{id}")).IsSuccessStatusCode; i++)
            await ui.Services.GetRequiredService<PosSyncEngine>().SyncNowAsync();
        // If none of the 50 forced sync attempts made the order available on the server, this read
        // throws and the test fails.
        var held = await api.GetFromJsonAsync<JsonElement>($"api/pos/orders/{id}");
        // One Hummus at 1.25 is the whole take-away order.
        Assert.Equal(("TakeAway", 1.25m), (held.GetProperty("type").GetString(), held.GetProperty("totalAmount").GetDecimal()));
    }
}
