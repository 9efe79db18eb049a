using Bunit;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class DriverCashTests(AppFixture app)
{
    [Fact]
    public async Task Cash_handed_in_by_a_driver_is_recorded_and_moves_the_summary_and_more_than_held_is_refused()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var page = ui.Render<DriverSettlement>();
        // Looks the row up again on every call, because each re-render replaces the elements a
        // stored reference would point at.
        var ahmed = () => page.FindAll("tr.settlement-driver").Single(r => r.TextContent.Contains("Ahmed Saleh"));
        Task Press(string text) => page.InvokeAsync(() => page.FindAll("button").First(b => b.TextContent.Trim() == text).ClickAsync(new()));
        // Finds the amount field through the "for" attribute of the label reading "Amount".
        Task Amount(string value) => page.InvokeAsync(() => page.Find("#" + page.FindAll("label").Single(l => l.TextContent == "Amount")
            .GetAttribute("for")).ChangeAsync(new() { Value = value }));
        // The row's first six cells start as 5.000 held and nothing collected, so 5.000 is left to
        // settle. The ten-second wait allows for the page's first load.
        page.WaitForAssertion(() => Assert.Equal(["Ahmed Saleh", "1", "1", "KD5.000", "KD0.000", "KD5.000"],
            ahmed().Children.Take(6).Select(c => c.TextContent)), TimeSpan.FromSeconds(10));

        await Press("Collect");
        await Amount("1.5");
        await Press("Record collection");
        // Collecting 1.500 moves the last two cells to 1.500 collected and 5.000 - 1.500 = 3.500
        // left.
        page.WaitForAssertion(() => Assert.Equal(["KD1.500", "KD3.500"], ahmed().Children.Skip(4).Take(2).Select(c => c.TextContent)));
        Assert.Contains("Layla Hassan", page.Find("tr.settlement-record").TextContent);

        await Press("Collect");
        await Amount("4");
        await Press("Record collection");
        // Asking for 4 when 3.500 is left is refused, and no second record row is added.
        page.WaitForAssertion(() => Assert.Contains("Ahmed Saleh holds only 3.500 in cash to settle.", page.Find(".mud-alert").TextContent));
        Assert.Single(page.FindAll("tr.settlement-record"));
    }
}
