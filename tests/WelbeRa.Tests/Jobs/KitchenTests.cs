/*
 * Drives the kitchen settings page and the auto-print service end to end through the shared
 * AppFixture. Each test renders the page inside the signed-in layout and flips its switches or
 * chips. A second signed-in HTTP client plays another till: it registers a fresh device and posts
 * a CreateOrder sync batch. Outcomes are checked through backend reads of the stored settings,
 * kitchen hub events and the text of jobs the fixture's printer received. Because the service and
 * the printer's job list are shared across tests, each test matches jobs by its own order number
 * and turns auto-print off again.
 */
using System.Net.Http.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Models.SignalR;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.App.Shared.Services.SignalR;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Devices;
using WelbeRa.Shared.Models.POS.Settings;
using WelbeRa.Shared.Models.POS.Sync;

namespace WelbeRa.Tests;

/// <summary>
/// Every class in this collection shares one AppFixture, and xUnit does not run tests of one
/// collection in parallel.
/// </summary>
[Collection(AppCollection.Name)]
public class KitchenTests(AppFixture app)
{
    /// <summary>
    /// A relative path, resolved against the BaseAddress that ApiAsAsync sets to ApiUrl.
    /// </summary>
    private const string Kds = $"api/pos/branch-settings/{AppFixture.MainBranch}/kds";

    /// <summary>The page inside the signed-in layout, which starts the auto-print service.</summary>
    private async Task<IRenderedComponent<MainLayout>> OpenKitchenSettingsAsync(BunitContext ui)
    {
        await app.SignInAsync(ui);
        // KitchenSettings is passed as the layout's Body, so it renders inside the signed-in
        // layout.
        var page = ui.Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b =>
        {
            b.OpenComponent<KitchenSettings>(0);
            b.CloseComponent();
        })));
        var autoPrint = ui.Services.GetRequiredService<IKitchenAutoPrintService>();
        // Waiting for IsRunning means the switches act on a service that has already started.
        await Until(() => autoPrint.IsRunning);
        // The tests use two checkboxes: index 0 is auto-print, and index 1 is the kitchen display
        // setting read back by KitchenDisplayAsync.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("input[type=checkbox]").Count));
        return page;
    }

    /// <summary>Waits for what arrives off the render loop: the hub connection, printer jobs.</summary>
    internal static async Task Until(Func<bool> done)
    {
        // This polls up to 100 times at 100 ms, about ten seconds. The final assert makes a
        // timeout fail the test instead of passing silently.
        for (var i = 0; i < 100 && !done(); i++)
            await Task.Delay(100);
        Assert.True(done());
    }

    private static Task Switch(IRenderedComponent<MainLayout> page, int index, bool on) =>
        page.FindAll("input[type=checkbox]")[index].ChangeAsync(on);

    private static Task Chip(IRenderedComponent<MainLayout> page, string name) =>
        page.FindAll(".mud-chip").Single(c => c.TextContent.Trim() == name).ClickAsync(new());

    private static async Task<bool> KitchenDisplayAsync(HttpClient api) =>
        (await api.GetFromJsonAsync<Result<KdsSettingsDto>>(Kds))!.Data!.EnableKitchenDisplay;

    /// <summary>Another till at the branch sends an order to the kitchen through the sync batch.</summary>
    internal static async Task<string> SendToKitchenAsync(HttpClient till, decimal quantity = 2)
    {
        // A new DeviceKey registers a fresh device on the main branch. Its Code forms the order
        // number.
        var device = await (await till.PostAsJsonAsync("api/pos/devices/register", new RegisterPosDeviceRequest
        {
            DeviceKey = Guid.NewGuid(), BranchId = Guid.Parse(AppFixture.MainBranch), Platform = "Tablet"
        })).Content.ReadFromJsonAsync<PosDeviceDto>();
        // A device code "T7" would give "T7-0001", matching Sequence 1 in the batch.
        var number = device!.Code + "-0001";
        var batch = new PosSyncBatchRequest
        {
            DeviceKey = device.DeviceKey,
            Entries =
            [
                new PosSyncEntry
                {
                    EntryId = Guid.NewGuid(), OccurredAt = DateTime.UtcNow, Kind = PosSyncEntryKind.CreateOrder,
                    OrderId = Guid.NewGuid(), PerformedByUserId = Guid.Parse("a1000000-0000-4000-8000-000000000002"),
                    CreateOrder = new PosSyncCreateOrder
                    {
                        Sequence = 1, OrderNumber = number, BranchId = Guid.Parse(AppFixture.MainBranch),
                        BusinessDayId = Guid.Parse("da000000-0000-4000-8000-000000000001"), Type = OrderType.TakeAway,
                        KitchenTicketPrinted = true,
                        Items = [new PosSyncOrderLine
                        {
                            // The default quantity of 2 and the note are what the first test
                            // expects as "2x" and "no onion" on the ticket.
                            Id = Guid.NewGuid(), MenuItemId = Guid.Parse("1e000000-0000-4000-8000-000000000003"),
                            Quantity = quantity, UnitPrice = 2.75m, Notes = "no onion"
                        }]
                    }
                }
            ]
        };
        (await till.PostAsJsonAsync("api/pos/sync/batch", batch)).EnsureSuccessStatusCode();
        // Printed tickets are matched by this number, since the generated OrderId is not returned.
        return number;
    }

    [Fact]
    public async Task Kitchen_display_is_saved_and_with_auto_print_on_an_order_reaching_the_kitchen_prints_its_ticket()
    {
        await using var ui = app.Render();
        var page = await OpenKitchenSettingsAsync(ui);
        var manager = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");

        // Turning it off and then on, each checked on the backend, proves both directions are
        // saved and leaves it on.
        await Switch(page, 1, false);
        Assert.False(await KitchenDisplayAsync(manager));
        await Switch(page, 1, true);
        Assert.True(await KitchenDisplayAsync(manager));

        // Auto-print goes on before the order is sent, so the order reaching the kitchen should
        // produce a ticket.
        await Switch(page, 0, true);
        var number = await SendToKitchenAsync(await app.ApiAsAsync("cashier@demo.welbera.test", "Cashier#2025"));
        await Until(() => app.Printer.Texts.Any(t => t.Contains("KITCHEN") && t.Contains($"Order: {number}")
            && t.Contains("2x Classic Burger") && t.Contains("no onion")));
        // Turned off again because the service is shared with the other tests.
        await Switch(page, 0, false);
    }

    [Fact]
    public async Task No_ticket_prints_while_auto_print_is_off_or_the_orders_source_is_not_chosen()
    {
        await using var ui = app.Render();
        var page = await OpenKitchenSettingsAsync(ui);
        var till = await app.ApiAsAsync("cashier@demo.welbera.test", "Cashier#2025");
        // Each skipped order is waited for until the till has heard of it, so the setting it was
        // heard under is the one the test set.
        var hub = ui.Services.GetRequiredService<IKitchenHubService>();
        // A concurrent bag, since hub events arrive off the test's thread.
        var heard = new System.Collections.Concurrent.ConcurrentBag<string?>();
        void Heard(KitchenOrderAppearedEvent e) => heard.Add(e.OrderNumber);
        hub.OnOrderAppearedInKitchen += Heard;

        // Waiting until this order is heard ensures it was handled while auto-print was still as
        // it started, before the switch changes.
        var whileOff = await SendToKitchenAsync(till);
        await Until(() => heard.Contains(whileOff));
        await Switch(page, 0, true);
        // Clicking the POS chip deselects it, so this next order is skipped even with auto-print
        // on. The second click at 417 selects it again.
        await Chip(page, "POS");
        var posNotChosen = await SendToKitchenAsync(till);
        await Until(() => heard.Contains(posNotChosen));
        await Chip(page, "POS");
        var printed = await SendToKitchenAsync(till);
        await Until(() => app.Printer.Texts.Any(t => t.Contains($"Order: {printed}")));
        await Switch(page, 0, false);
        hub.OnOrderAppearedInKitchen -= Heard;

        // Checked only after the last order printed, so the earlier two have had their chance to
        // print.
        Assert.DoesNotContain(app.Printer.Texts, t => t.Contains($"Order: {whileOff}") || t.Contains($"Order: {posNotChosen}"));
    }
    [Fact]
    public async Task A_manual_print_shows_the_orders_own_type_on_its_reprinted_ticket()
    {
        await using var ui = app.Render();
        await OpenKitchenSettingsAsync(ui);
        // The order's id is heard on the hub, as the till hears it; the manual print names no type.
        var hub = ui.Services.GetRequiredService<IKitchenHubService>();
        var heard = new System.Collections.Concurrent.ConcurrentBag<KitchenOrderAppearedEvent>();
        void Heard(KitchenOrderAppearedEvent e) => heard.Add(e);
        hub.OnOrderAppearedInKitchen += Heard;
        var number = await SendToKitchenAsync(await app.ApiAsAsync("cashier@demo.welbera.test", "Cashier#2025"));
        // The order's id reaches the test only through the hub event.
        await Until(() => heard.Any(e => e.OrderNumber == number));
        hub.OnOrderAppearedInKitchen -= Heard;

        var result = await ui.Services.GetRequiredService<IKitchenAutoPrintService>()
            .PrintOrderManuallyAsync(heard.First(e => e.OrderNumber == number).OrderId, number, OrderSource.Pos);
        Assert.True(result.Success, result.ErrorMessage);
        await Until(() => app.Printer.Texts.Any(t => t.Contains($"Order: {number}") && t.Contains("REPRINT")
            && t.Contains("Type: TakeAway")));
    }

    [Fact]
    public async Task After_a_logout_the_next_sign_in_prints_the_kitchen_tickets_of_the_branch_then_chosen()
    {
        // As at the program's start, the service is not running; a first session on Sharq Express
        // starts it there and ends with the sidebar's logout.
        var autoPrint = app.App.Services.GetRequiredService<IKitchenAutoPrintService>();
        // Stopping the shared service and enabling auto-print means the first session's layout
        // must start it again.
        await autoPrint.StopAsync();
        await autoPrint.SetAutoPrintEnabledAsync(true);
        try
        {
            await using (var first = app.Render())
            {
                await app.SignInAsync(first);
                // After sign-in the terminal is switched to a second branch, so the service starts
                // there.
                await first.Services.GetRequiredService<PosConfigurationService>()
                    .SaveBranchConfigAsync(Guid.Parse("b1000000-0000-4000-8000-000000000002"), "Sharq Express", "KD", "KWD");
                var layout = first.Render<MainLayout>();
                await Until(() => autoPrint.IsRunning);
                // Run through InvokeAsync so the logout click executes on the renderer's
                // dispatcher.
                await layout.InvokeAsync(() => layout.Find(".logout-item").ClickAsync(new()));
            }

            await using var ui = app.Render();
            // SignInAsync saves the main branch again, so the restarted service must print for
            // that branch, not the first session's.
            await app.SignInAsync(ui);
            ui.Render<MainLayout>();
            await Until(() => autoPrint.IsRunning);
            var number = await SendToKitchenAsync(await app.ApiAsAsync("cashier@demo.welbera.test", "Cashier#2025"));
            await Until(() => app.Printer.Texts.Any(t => t.Contains($"Order: {number}")));
        }
        finally
        {
            // In finally so auto-print is off for later tests even when this one fails.
            await autoPrint.SetAutoPrintEnabledAsync(false);
        }
    }
}
