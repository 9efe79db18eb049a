using System.Net.Http.Json;
using System.Text.Json;
using IElement = AngleSharp.Dom.IElement;
using Bunit;
using MudBlazor;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class DeliveryTests(AppFixture app)
{
    private static IElement Card(IRenderedComponent<Delivery> board, int lane, string number) =>
        board.FindAll(".delivery-column")[lane].QuerySelectorAll(".delivery-card").Single(c => c.TextContent.Contains(number));

    /// <summary>Finds and clicks in one go, so no render in between leaves a stale handler.</summary>
    private static Task Press(BunitContext ui, Func<IElement> scope, string text) => ui.Renderer.Dispatcher.InvokeAsync(() =>
        scope().QuerySelectorAll("button").Single(b => b.TextContent.Trim() == text).ClickAsync(new()));

    [Fact]
    public async Task Ready_order_gets_a_driver_then_is_picked_up_then_delivered()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var dialogs = ui.Render<MudDialogProvider>();
        var board = ui.Render<Delivery>();
        board.WaitForAssertion(() => Card(board, 0, "#1014"), TimeSpan.FromSeconds(10));

        // Closed with its X, the dialog opens again on the next Assign Driver.
        await Press(ui, () => Card(board, 0, "#1014"), "Assign Driver");
        dialogs.WaitForAssertion(() => dialogs.Find("button[aria-label='Close dialog']").Click());
        dialogs.WaitForAssertion(() => Assert.Empty(dialogs.FindAll(".driver-card")));
        await Press(ui, () => Card(board, 0, "#1014"), "Assign Driver");
        dialogs.WaitForAssertion(() => dialogs.FindAll(".driver-card").Single(c => c.TextContent.Contains("Chandra Perera")).Click());
        await Press(ui, () => dialogs.Find(".mud-dialog-actions"), "Assign Driver");

        board.WaitForAssertion(() => Assert.Contains("Chandra Perera", Card(board, 1, "#1014").TextContent), TimeSpan.FromSeconds(10));
        await Press(ui, () => Card(board, 1, "#1014"), "Picked up");
        board.WaitForAssertion(() => Card(board, 2, "#1014"), TimeSpan.FromSeconds(10));
        await Press(ui, () => Card(board, 2, "#1014"), "Mark Delivered");
        board.WaitForAssertion(() => Assert.DoesNotContain("#1014", board.Find(".delivery-columns").TextContent), TimeSpan.FromSeconds(10));

        using var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var assignment = await api.GetFromJsonAsync<JsonElement>("api/pos/delivery/assignments/by-order/0d000000-0000-4000-8000-000000001014");
        Assert.Equal("Delivered", assignment.GetProperty("status").GetString());
    }

    [Fact]
    public async Task Without_the_kitchen_display_a_preparing_order_is_dispatchable_and_a_driver_given_meanwhile_is_kept()
    {
        using var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var kds = $"api/pos/branch-settings/{AppFixture.MainBranch}/kds";
        const string order = "0d000000-0000-4000-8000-000000001015";
        await api.PutAsJsonAsync(kds, new { enableKitchenDisplay = false });
        try
        {
            await using var ui = app.Render();
            await app.SignInAsync(ui);
            var dialogs = ui.Render<MudDialogProvider>();
            var board = ui.Render<Delivery>();
            board.WaitForAssertion(() => Card(board, 0, "#1015"), TimeSpan.FromSeconds(10));

            // Another till gives the order to Ahmed Saleh while this board still shows it ready.
            var created = await (await api.PostAsJsonAsync("api/pos/delivery/assignments", new { orderId = order })).Content.ReadFromJsonAsync<JsonElement>();
            await api.PostAsJsonAsync($"api/pos/delivery/assignments/{created.GetProperty("id")}/assign-driver", new { driverId = "d7000000-0000-4000-8000-000000000001" });

            await Press(ui, () => Card(board, 0, "#1015"), "Assign Driver");
            dialogs.WaitForAssertion(() => dialogs.FindAll(".driver-card")[0].Click());
            await Press(ui, () => dialogs.Find(".mud-dialog-actions"), "Assign Driver");
            dialogs.WaitForAssertion(() => Assert.Contains("Ahmed Saleh already has this order. Refresh the board.", dialogs.Find(".mud-alert").TextContent));
            var assignment = await api.GetFromJsonAsync<JsonElement>($"api/pos/delivery/assignments/by-order/{order}");
            Assert.Equal("Ahmed Saleh", assignment.GetProperty("driverName").GetString());
        }
        finally
        {
            await api.PutAsJsonAsync(kds, new { enableKitchenDisplay = true });
        }
    }
}
