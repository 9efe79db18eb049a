using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class CashierTests(AppFixture app)
{
    private static readonly byte[] DrawerKick = [0x1B, 0x70, 0x00, 0x19, 0xFA];
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    private static decimal Money(string text) =>
        decimal.Parse(new string(text.Where(c => char.IsDigit(c) || c == '.').ToArray()).TrimEnd('.'), CultureInfo.InvariantCulture);

    private int Kicks() => app.Printer.Jobs.Count(j => j.SequenceEqual(DrawerKick));

    private async Task<IRenderedComponent<Cashier>> OpenAsync(BunitContext ui)
    {
        await app.SignInAsync(ui);
        var page = ui.Render<Cashier>();
        page.WaitForElement(".cs-balance-value", Wait);
        return page;
    }

    [Fact]
    public async Task Add_cash_and_a_drop_move_the_balance_and_ledger_and_every_one_and_no_sale_kicks_the_drawer()
    {
        await using var ui = app.Render();
        var page = await OpenAsync(ui);
        decimal Balance() => Money(page.Find(".cs-balance-value").TextContent);
        var (before, kicks) = (Balance(), Kicks());

        // Events are awaited: a confirm returns once the drawer has opened and the page reloaded.
        async Task Enter(int action, string amount, string? note = null)
        {
            await page.FindAll(".cs-act")[action].ClickAsync(new());
            await page.Find("#cs-amount-input").InputAsync(new() { Value = amount });
            if (note != null) await page.FindAll(".cs-chip").Single(c => c.TextContent == note).ClickAsync(new());
            await page.Find(".cs-confirm").ClickAsync(new());
        }

        await Enter(1, "5");
        Assert.Equal(before + 5, Balance());
        await Enter(0, "2", "To safe");
        Assert.Equal(before + 3, Balance());
        await page.FindAll(".cs-act")[2].ClickAsync(new());

        var rows = page.FindAll(".cs-tx");
        Assert.Contains("Cash drop", rows[0].TextContent);
        Assert.Contains("To safe", rows[0].TextContent);
        Assert.Equal(before + 3, Money(rows[0].QuerySelector(".cs-tx-after")!.TextContent));
        Assert.Contains("Cash added", rows[1].TextContent);
        Assert.Equal(before + 5, Money(rows[1].QuerySelector(".cs-tx-after")!.TextContent));

        await page.FindAll(".cb-tab").Single(t => t.TextContent.StartsWith("Out")).ClickAsync(new());
        Assert.All(page.FindAll(".cs-tx-amount"), a => Assert.Contains("is-out", a.ClassName));
        Assert.DoesNotContain(page.FindAll(".cs-tx-type"), t => t.TextContent == "Cash added");

        await KitchenTests.Until(() => Kicks() == kicks + 3);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var open = await api.GetFromJsonAsync<JsonElement>("api/pos/cash-drawers/open");
        var drawer = open.GetProperty("data").EnumerateArray().Single(d => d.GetProperty("name").GetString() == page.Find(".cb-chip").TextContent);
        Assert.Equal(before + 3, drawer.GetProperty("expectedAmount").GetDecimal());
    }

    [Fact]
    public async Task A_drop_of_nothing_or_of_more_than_the_drawer_holds_cannot_be_confirmed()
    {
        await using var ui = app.Render();
        var page = await OpenAsync(ui);
        var balance = Money(page.Find(".cs-balance-value").TextContent);
        await page.FindAll(".cs-act")[0].ClickAsync(new());

        Assert.True(page.Find(".cs-confirm").HasAttribute("disabled"));
        Assert.Equal("Enter an amount", page.Find(".cs-confirm").TextContent);

        await page.Find("#cs-amount-input").InputAsync(new() { Value = (balance + 1).ToString(CultureInfo.InvariantCulture) });
        Assert.True(page.Find(".cs-confirm").HasAttribute("disabled"));
        Assert.Equal(balance, Money(page.Find(".cs-warn").TextContent));

        await page.Find("#cs-amount-input").InputAsync(new() { Value = balance.ToString(CultureInfo.InvariantCulture) });
        Assert.False(page.Find(".cs-confirm").HasAttribute("disabled"));
        Assert.Empty(page.FindAll(".cs-warn"));
    }
}
