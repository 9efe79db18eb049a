using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class BusinessDayTests(AppFixture app)
{
    private const string Sharq = "b1000000-0000-4000-8000-000000000002";
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    private static Task Press<T>(IRenderedComponent<T> page, string text) where T : IComponent =>
        page.FindAll("button").Single(b => b.TextContent.Trim() == text).ClickAsync(new());

    /// <summary>Types into the field by its label: the numeric fields take input as typed, the text field on change.</summary>
    private static async Task Fill<T>(IRenderedComponent<T> page, string label, string value) where T : IComponent
    {
        var id = "#" + page.FindAll("label").Single(l => l.TextContent == label).GetAttribute("for");
        await page.Find(id).InputAsync(new() { Value = value });
        await page.Find(id).ChangeAsync(new() { Value = value });
    }

    [Fact]
    public async Task Sharq_opens_its_day_on_a_float_that_differs_only_with_a_reason_then_its_drawer_and_goes_on_to_the_menu()
    {
        await using var ui = app.Render();
        await ui.Services.GetRequiredService<PosConfigurationService>().SaveBranchConfigAsync(Guid.Parse(Sharq), "Sharq Express", "KD", "KWD");
        // The first sign-in of a terminal just set up for Sharq: an email sign-in, for the manager's default branch.
        Assert.True((await ui.Services.GetRequiredService<AuthService>().LoginAsync("manager@demo.welbera.test", "Manager#2025", "welbera-demo")).IsSuccess);
        await ui.Services.GetRequiredService<PostAuthenticationService>().ProcessAsync();
        var page = ui.Render<StartDay>();
        page.WaitForAssertion(() => Assert.Contains("Expected float: KD0.000", page.Markup), Wait);

        await Fill(page, "Counted float", "25");
        await Press(page, "Open business day");
        Assert.Contains("Say why the counted float differs", page.Markup);
        await Fill(page, "Why does the count differ?", "Change left from the safe");
        await Press(page, "Open business day");
        Assert.Contains("Please open a cash drawer to continue.", page.Markup);

        await Press(page, "Open drawer");
        Assert.EndsWith("/menu", ui.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public async Task End_of_day_prints_an_X_slip_and_after_a_wrong_then_the_right_manager_pin_closes_the_day_and_prints_the_Z_slip()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var dialogs = ui.Render<MudDialogProvider>();
        var page = ui.Render<EndOfDay>();
        page.WaitForAssertion(() => Assert.Contains("Expected cash", page.Markup), Wait);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var date = (await api.GetFromJsonAsync<JsonElement>($"api/pos/business-days/branch/{AppFixture.MainBranch}/current"))
            .GetProperty("data").GetProperty("businessDate").GetString();
        async Task<JsonElement> Z() => (await api.GetFromJsonAsync<JsonElement>(
            $"api/pos/reports/z-report?branchId={AppFixture.MainBranch}&businessDate={date}")).GetProperty("data");
        var expected = (await Z()).GetProperty("cashReconciliation").GetProperty("expectedClosingCash").GetDecimal();
        var jobs = app.Printer.Jobs.Count;

        await Press(page, "Print X report");
        await KitchenTests.Until(() => app.Printer.Texts.Skip(jobs).Any(t => t.Contains("X-REPORT")));
        await Fill(page, "Counted cash", "20");
        await Press(page, "Close business day");
        dialogs.WaitForAssertion(() => dialogs.FindAll(".mud-list-item").Single(i => i.TextContent.Contains("Layla Hassan")).Click(), Wait);
        void Authorize(string pin)
        {
            dialogs.Find("input[type=password]").Input(pin);
            dialogs.FindAll("button").First(b => b.TextContent.Trim() == "Authorize").Click();
        }
        Authorize("9999");
        dialogs.WaitForAssertion(() => Assert.Contains("Wrong PIN", dialogs.Markup), Wait);
        Assert.Null((await Z()).GetProperty("businessDayClosedAt").GetString());

        Authorize("1234");
        await KitchenTests.Until(() => app.Printer.Texts.Skip(jobs).Any(t => t.Contains("Z-REPORT")));
        Assert.Equal(20 - expected, (await Z()).GetProperty("cashReconciliation").GetProperty("totalVariance").GetDecimal());
        var status = await ui.Services.GetRequiredService<PosSetupService>().GetSetupStatusAsync();
        Assert.Contains(status.RedirectUrl, new[] { "/cashier/start-day", "/pos/pending-review" });
        await KitchenTests.Until(() => ui.Services.GetRequiredService<NavigationManager>().Uri.EndsWith(status.RedirectUrl!));

        // The other tests sell from Salmiya Main's open day and drawer: open them again.
        async Task Post(string path, object body) =>
            Assert.True((await (await api.PostAsJsonAsync(path, body)).Content.ReadFromJsonAsync<JsonElement>()).GetProperty("isSuccess").GetBoolean());
        await Post($"api/pos/business-days/branch/{AppFixture.MainBranch}/open", new { openingCashBalance = 50, floatVerified = true });
        await Post("api/pos/cash-drawers/open-for-branch", new
        {
            branchId = AppFixture.MainBranch, assignedEmployeeId = "a1000000-0000-4000-8000-000000000002", startingAmount = 50
        });
    }
}
