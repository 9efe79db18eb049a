/*
 * Checks the offline order book from end to end. Orders taken while the fixture's API is stopped
 * wait locally and appear on the offline banner and the Unsynced page. They reach the server once
 * connectivity is checked again and the sync engine runs. Each test first stores a cached setup
 * state for the main branch and its open business day. The second test shows an empty sale refused
 * at once, and an entry the server rejects kept on the Unsynced page with its reason while the
 * accepted entry leaves the list.
 */
using System.Net.Http.Json;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.Orders;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class OfflineTests(AppFixture app)
{
    /// <summary>
    /// The good sales use this item and are accepted by the server, unlike the sale built on a
    /// fresh Guid, which the server refuses.
    /// </summary>
    private static readonly MenuItemDto Hummus = new() { Id = Guid.Parse("1e000000-0000-4000-8000-000000000001"), Name = "Hummus", Price = 1.25m };

    [Fact]
    public async Task An_order_taken_while_the_api_is_stopped_waits_on_unsynced_and_reaches_the_server_when_it_is_back()
    {
        using var ui = app.Render();
        await app.SignInAsync(ui);
        // The day the terminal confirmed while online (the setup check stores it; here the seed's
        // auto-closed day awaiting review would stop that check first).
        var day = await ui.Services.GetRequiredService<IBusinessDayClient>().GetOpenBusinessDayAsync(Guid.Parse(AppFixture.MainBranch));
        await ui.Services.GetRequiredService<LocalDatabaseService>().SaveSetupStateAsync(
            new CachedSetupState { BranchId = Guid.Parse(AppFixture.MainBranch), BusinessDayId = day.Data!.Id, ConfirmedAt = DateTime.UtcNow });
        var connectivity = ui.Services.GetRequiredService<ConnectivityService>();
        var engine = ui.Services.GetRequiredService<PosSyncEngine>();
        var banner = ui.Render<OfflineBanner>();

        // The finally block turns the API back on even when an assertion fails, so later tests on
        // the shared fixture are not left offline.
        app.ApiStopped = true;
        OrderDto order;
        try
        {
            // Connectivity is checked at once rather than waiting, so the banner can switch to its
            // offline text.
            await connectivity.CheckNowAsync();
            banner.WaitForAssertion(() => Assert.Contains("Offline since", banner.Markup));
            order = await ui.Services.GetRequiredService<OfflineOrderBook>().CreateOrderAsync(
                new OfflineSale { Type = OrderType.TakeAway, Items = [new CartItem { MenuItem = Hummus, Quantity = 2 }] }, false);
            banner.WaitForAssertion(() => Assert.Contains("1 change waiting to be sent", banner.Markup));

            var page = ui.Render<Unsynced>();
            page.WaitForAssertion(() => Assert.Contains(order.OrderNumber, page.Markup));
            // While offline the Send now button is disabled.
            Assert.True(page.FindAll("button").Single(b => b.TextContent.Contains("Send now")).HasAttribute("disabled"));
        }
        finally
        {
            app.ApiStopped = false;
        }

        // Connectivity is rechecked before syncing; a fresh Unsynced page must then stop listing
        // the order within ten seconds.
        await connectivity.CheckNowAsync();
        await engine.SyncNowAsync();
        var unsynced = ui.Render<Unsynced>();
        unsynced.WaitForAssertion(() =>
        {
            Assert.Contains("Orders on this POS device", unsynced.Markup);
            Assert.DoesNotContain(order.OrderNumber, unsynced.Markup);
        }, TimeSpan.FromSeconds(10));

        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var held = await api.GetFromJsonAsync<System.Text.Json.JsonElement>($"api/pos/orders/{order.Id}");
        Assert.Equal(order.OrderNumber, held.GetProperty("orderNumber").GetString());
        // The server's total matches 2 × 1.25.
        Assert.Equal(2.5m, held.GetProperty("totalAmount").GetDecimal());
    }

    [Fact]
    public async Task An_empty_sale_is_refused_and_an_entry_the_server_refuses_is_listed_for_the_manager_while_the_rest_go_through()
    {
        using var ui = app.Render();
        await app.SignInAsync(ui);
        var day = await ui.Services.GetRequiredService<IBusinessDayClient>().GetOpenBusinessDayAsync(Guid.Parse(AppFixture.MainBranch));
        await ui.Services.GetRequiredService<LocalDatabaseService>().SaveSetupStateAsync(
            new CachedSetupState { BranchId = Guid.Parse(AppFixture.MainBranch), BusinessDayId = day.Data!.Id, ConfirmedAt = DateTime.UtcNow });
        var book = ui.Services.GetRequiredService<OfflineOrderBook>();
        var page = ui.Render<Unsynced>();

        // A sale with no items throws at once with this message and is not queued.
        var empty = await Assert.ThrowsAsync<OfflineUnavailableException>(() => book.CreateOrderAsync(new OfflineSale(), false));
        Assert.Equal("Add at least one item to the order.", empty.Message);

        var gone = new MenuItemDto { Id = Guid.NewGuid(), Name = "Gone", Price = 1m };
        var refused = await book.CreateOrderAsync(new OfflineSale { Type = OrderType.TakeAway, Items = [new CartItem { MenuItem = gone }] }, false);
        var good = await book.CreateOrderAsync(new OfflineSale { Type = OrderType.TakeAway, Items = [new CartItem { MenuItem = Hummus }] }, false);

        // No sync is called in this test; the ten-second wait gives the queued entries time to be
        // sent and sorted into refused and accepted.
        page.WaitForAssertion(() =>
        {
            // The refused order gets its own card carrying the server's reason, found by its order
            // number.
            var card = page.FindAll(".mud-paper").Single(p => p.TextContent.Contains("Order " + refused.OrderNumber));
            Assert.Contains("A line names a menu item that does not exist.", card.TextContent);
            Assert.DoesNotContain(good.OrderNumber, page.Markup);
        }, TimeSpan.FromSeconds(10));
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        Assert.True((await api.GetAsync($"api/pos/orders/{good.Id}")).IsSuccessStatusCode);
        Assert.False((await api.GetAsync($"api/pos/orders/{refused.Id}")).IsSuccessStatusCode);
    }
}
