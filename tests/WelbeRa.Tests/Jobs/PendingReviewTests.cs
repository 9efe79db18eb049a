/*
 * Checks that approving a business day awaiting review needs a manager PIN. The test opens the
 * approval dialog, picks a manager and enters a wrong PIN, then confirms through the API that the
 * day is still pending. It then enters the right PIN and checks that the day leaves both the page
 * and the API's pending list.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using MudBlazor;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class PendingReviewTests(AppFixture app)
{
    /// <summary>
    /// Compared against the ids in the API's pending-review list.
    /// </summary>
    private const string PendingDay = "da000000-0000-4000-8000-000000000000";
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task A_wrong_manager_pin_approves_nothing_and_the_right_one_approves_the_day()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var dialogs = ui.Render<MudDialogProvider>();
        var page = ui.Render<PendingReview>();
        page.WaitForAssertion(() => Assert.Contains("MAIN-", page.Markup), Wait);
        Assert.Contains("-KD0.50", page.Markup);

        // Uses First, so when several dialog buttons share a text, the first one is clicked.
        void Press(string text) => dialogs.FindAll("button").First(b => b.TextContent.Trim() == text).Click();
        page.FindAll("button").Single(b => b.TextContent.Trim() == "Approve").Click();
        dialogs.WaitForAssertion(() => Assert.Contains("Approve Business Day", dialogs.Markup), Wait);
        Press("Authorize & Approve");
        // The click sits inside the wait so it is retried until the manager list has rendered.
        dialogs.WaitForAssertion(() => dialogs.FindAll(".mud-list-item").Single(i => i.TextContent.Contains("Layla Hassan")).Click(), Wait);

        dialogs.Find("input[type=password]").Input("9999");
        Press("Authorize");
        dialogs.WaitForAssertion(() => Assert.Contains("Wrong PIN", dialogs.Markup), Wait);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        // Queries the API afresh on each call, so the two checks see the state before and after
        // the right PIN.
        async Task<bool> Pending() => (await api.GetFromJsonAsync<JsonElement>("api/pos/business-days/pending-review"))
            .GetProperty("data").EnumerateArray().Any(d => d.GetProperty("id").GetString() == PendingDay);
        Assert.True(await Pending());

        dialogs.Find("input[type=password]").Input("1234");
        Press("Authorize");
        page.WaitForAssertion(() => Assert.DoesNotContain("MAIN-", page.Markup), Wait);
        Assert.False(await Pending());
    }
}
