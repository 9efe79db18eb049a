/*
 * Puts an order straight into the local database as if it had been created offline, then prints
 * its receipt from the Unsynced page. It checks the snackbar message and the raw bytes the fixture
 * printer received. The receipt should begin with an initialise command and end with a cut. The
 * finally block deletes the local order so that it never shows up in later tests' Unsynced lists.
 */
using System.Text.Json;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class PrintingTests(AppFixture app)
{
    [Fact]
    public async Task Receipt_of_an_order_held_on_the_till_reaches_the_receipt_printer_as_esc_pos()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var db = ui.Services.GetRequiredService<LocalDatabaseService>();
        // The random T9- number keeps the order distinct from earlier runs, so the row and
        // print-job lookups match only this order; 3 × 1.25 = 3.75.
        var order = new OrderDto
        {
            Id = Guid.NewGuid(), OrderNumber = $"T9-{Random.Shared.Next(1000, 9999)}", Type = OrderType.TakeAway,
            BranchId = Guid.Parse(AppFixture.MainBranch), CreatedOn = DateTime.UtcNow, Subtotal = 3.75m, TotalAmount = 3.75m,
            Items = [new OrderItemDto { Id = Guid.NewGuid(), Name = "Hummus", Quantity = 3, UnitPrice = 1.25m, Total = 3.75m, Notes = "extra oil" }]
        };
        // The order is stored as web-style JSON, the shape the local book reads back.
        await db.SaveLocalOrderAndEnqueueAsync(new LocalOrder
        {
            OrderId = order.Id, BranchId = order.BranchId, OrderNumber = order.OrderNumber, CreatedOffline = true,
            CreatedAt = order.CreatedOn, OrderJson = JsonSerializer.Serialize(order, JsonSerializerOptions.Web)
        }, []);

        try
        {
            var snackbar = ui.Render<MudSnackbarProvider>();
            var page = ui.Render<Unsynced>();
            page.WaitForAssertion(() => Assert.Contains(order.OrderNumber, page.Markup));
            var row = page.FindAll("tr").Single(r => r.TextContent.Contains(order.OrderNumber));
            // The click is awaited so the print handler has run before the snackbar and printer
            // are checked.
            await row.QuerySelectorAll("button").Single(b => b.TextContent.Trim() == "Receipt").ClickAsync(new());

            snackbar.WaitForAssertion(() => Assert.Contains("Receipt printed", snackbar.Markup));
            await KitchenTests.Until(() => app.Printer.Texts.Any(t => t.Contains(order.OrderNumber)));
            // The newest job naming this order is taken, in case earlier jobs also contain it.
            var job = app.Printer.Jobs.Last(j => System.Text.Encoding.UTF8.GetString(j).Contains(order.OrderNumber));
            Assert.Equal(new byte[] { 0x1B, 0x40 }, job[..2]); // initialise
            // The cut command ends two bytes before the job's end; the last two bytes are not
            // checked.
            Assert.Equal(new byte[] { 0x1D, 0x56 }, job[^4..^2]); // cut
            var text = System.Text.Encoding.UTF8.GetString(job);
            // The quantity comes first, padded before the item name.
            Assert.Contains("3   Hummus", text);
            Assert.Contains("extra oil", text);
        }
        finally
        {
            await db.DeleteLocalOrderAsync(order.Id);
        }
    }
}
