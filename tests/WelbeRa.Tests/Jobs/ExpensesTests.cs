/*
 * Drives the expenses page through bUnit against the shared app fixture and checks the results
 * both on screen and through the API. The nested Ui helper renders the providers and the page,
 * then offers find-and-act steps that each run in a single dispatcher call. Each test reads the
 * four summary figures first, then acts through tabs, selects, fields and buttons. It then
 * compares the summary, table rows and snackbar messages, and in the first test the cash drawer
 * transactions the API returns.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using IElement = AngleSharp.Dom.IElement;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

/// <summary>
/// Tests in one xUnit collection share the AppFixture instance and do not run in parallel, so data
/// written by one test is still there for the next; the random tags and before-and-after
/// comparisons below allow for that.
/// </summary>
[Collection(AppCollection.Name)]
public class ExpensesTests(AppFixture app)
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Keeps only digits and dots, then trims dots from both ends before parsing with the invariant
    /// culture, so currency letters, spaces, commas and any minus sign are dropped and the result
    /// is never negative. Example: "KD1,250.500." becomes "1250.500." and then 1250.500m.
    /// </summary>
    private static decimal Money(string text) =>
        decimal.Parse(new string(text.Where(c => char.IsDigit(c) || c == '.').ToArray()).Trim('.'), CultureInfo.InvariantCulture);

    /// <summary>The page with the popover and dialog providers the app's layout holds.</summary>
    private sealed class Ui(BunitContext ui)
    {
        /// <summary>
        /// Initializers run in declaration order, so both providers exist before the page renders;
        /// Choose looks for select items in Popovers, and the settle dialog is searched in Dialogs.
        /// </summary>
        public IRenderedComponent<MudPopoverProvider> Popovers { get; } = ui.Render<MudPopoverProvider>();
        public IRenderedComponent<MudDialogProvider> Dialogs { get; } = ui.Render<MudDialogProvider>();
        public IRenderedComponent<Expenses> Page { get; } = ui.Render<Expenses>();

        /// <summary>
        /// Read afresh from the ISnackbar service each time it is enumerated, so a later read also
        /// includes messages shown since the last one.
        /// </summary>
        public IEnumerable<string> Snacks => ui.Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(s => s.Message);

        /// <summary>The four summary cards' figures: cash, credit, open advances, count today.</summary>
        public decimal[] Summary => Page.FindAll(".summary-card h4").Select(h => Money(h.TextContent)).ToArray();

        /// <summary>Finds and acts in one dispatch, so no render comes between.</summary>
        public Task Act(Func<Task> act) => Page.InvokeAsync(act);

        /// <summary>
        /// Single throws when no tab, or more than one, has exactly this trimmed text, so a renamed
        /// tab fails here instead of clicking the wrong one.
        /// </summary>
        public Task Tab(string name) => Act(() => Page.FindAll(".mud-tab").Single(t => t.TextContent.Trim() == name).ClickAsync(new()));

        public Task Press<T>(IRenderedComponent<T> within, string text) where T : IComponent =>
            Act(() => within.FindAll("button").Single(b => b.TextContent.Trim() == text).ClickAsync(new()));

        /// <summary>
        /// The label loses a trailing asterisk, which marks required fields, and its for attribute
        /// gives the input's id as a CSS selector; a label "Amount*" with for="x1" yields "#x1".
        /// </summary>
        private static string InputOf<T>(IRenderedComponent<T> within, string label) where T : IComponent =>
            "#" + within.FindAll("label").Single(l => l.TextContent.TrimEnd('*') == label).GetAttribute("for");

        public Task Fill<T>(IRenderedComponent<T> within, string label, string value) where T : IComponent =>
            Act(() => within.Find(InputOf(within, label)).ChangeAsync(new() { Value = value }));

        /// <summary>Opens a MudSelect by its label and clicks the item in its popover.</summary>
        public async Task Choose<T>(IRenderedComponent<T> within, string label, string item) where T : IComponent
        {
            // Clicking the surrounding input control opens the select; the wait then gives its
            // popover up to ten seconds to list items before the matching one is clicked.
            await Act(() => within.Find(InputOf(within, label)).Closest(".mud-input-control")!.ClickAsync(new()));
            Popovers.WaitForElement(".mud-popover-open .mud-list-item", Wait);
            await Act(() => Popovers.FindAll(".mud-popover-open .mud-list-item").Single(i => i.TextContent.Trim() == item).ClickAsync(new()));
        }

        /// <summary>
        /// Returns the first table row whose text contains the fragment, or null; callers pass
        /// descriptions carrying the random tag so rows from earlier runs cannot match.
        /// </summary>
        public IElement? Row(string text) => Page.FindAll("tr").FirstOrDefault(r => r.TextContent.Contains(text));
    }

    [Fact]
    public async Task A_direct_expense_a_payable_and_an_advance_settled_with_change_add_up_in_the_day_and_the_drawer()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var u = new Ui(ui);
        var page = u.Page;
        page.WaitForElement(".summary-cards", Wait);
        var before = u.Summary;
        // Six hex characters from a new Guid keep this run's descriptions apart from rows left by
        // other runs on the shared data.
        var tag = Guid.NewGuid().ToString("N")[..6];

        await u.Tab("Direct Expense");
        await u.Choose(page, "Category", "Cleaning");
        await u.Fill(page, "Amount", "1.25");
        await u.Fill(page, "Description", $"Bulbs {tag}");
        await u.Press(page, "Record Expense");

        await u.Tab("Supplier Payable");
        await u.Choose(page, "Category", "Ingredients");
        await u.Fill(page, "Amount", "4");
        await u.Choose(page, "Supplier", "Kuwait Dairy Co.");
        await u.Fill(page, "Description", $"Milk {tag}");
        await u.Press(page, "Record Payable");

        await u.Tab("Cash Advance");
        await u.Choose(page, "Staff Member", "Omar Farouk");
        await u.Fill(page, "Amount", "2");
        await u.Fill(page, "Purpose (e.g., Buy vegetables)", $"Ice {tag}");
        await u.Press(page, "Give Cash Advance");
        // The advance row's first cell is taken as its reference number, which later picks out
        // this advance's drawer transactions.
        var reference = u.Row($"Ice {tag}")!.QuerySelector("td")!.TextContent;

        // The first button in the advance's row opens the settle dialog, so the following steps
        // search Dialogs rather than the page.
        await u.Act(() => u.Row($"Ice {tag}")!.QuerySelector("button")!.ClickAsync(new()));
        await u.Fill(u.Dialogs, "Amount Spent", "1.5");
        await u.Choose(u.Dialogs, "Category", "Ingredients");
        await u.Fill(u.Dialogs, "What was purchased?", $"Ice bags {tag}");
        await u.Press(u.Dialogs, "Settle");

        // Spending 1.5 of the 2 advanced leaves 0.5 returned.
        Assert.Contains("Advance settled. Spent: KD1.500, Returned: KD0.500", u.Snacks);
        // The advance row is gone once settled; the expense it became reads "Ice bags" plus the
        // tag, which does not contain "Ice" plus the tag, so it cannot match here.
        Assert.Null(u.Row($"Ice {tag}"));
        // Cash rises by 1.25 for the direct expense plus 1.5 for the settled advance, credit by
        // the 4 payable, open advances end where they began, and today's count rises by three
        // expenses; e.g. [10, 5, 2, 7] becomes [12.75, 9, 2, 10].
        Assert.Equal([before[0] + 2.75m, before[1] + 4, before[2], before[3] + 3], u.Summary);
        Assert.Contains("Cash", u.Row($"Bulbs {tag}")!.TextContent);
        Assert.Contains("Credit", u.Row($"Milk {tag}")!.TextContent);
        Assert.Contains("KD1.500", u.Row($"Ice bags {tag}")!.TextContent);

        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var moves = await api.GetFromJsonAsync<JsonElement>("api/pos/cash-drawers/transactions?pageSize=500");
        // The drawer shows the advance going out as -2 and the 0.5 change coming back, ordered by
        // creation time.
        Assert.Equal([-2m, 0.5m], moves.GetProperty("data").GetProperty("items").EnumerateArray()
            .Where(t => t.GetProperty("referenceNumber").GetString() == reference)
            .OrderBy(t => t.GetProperty("createdOn").GetDateTime()).Select(t => t.GetProperty("amount").GetDecimal()));
    }

    [Fact]
    public async Task An_expense_of_nothing_is_stopped_on_the_page_and_an_advance_the_drawer_cannot_cover_is_refused()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var u = new Ui(ui);
        var page = u.Page;
        page.WaitForElement(".summary-cards", Wait);
        var before = u.Summary;

        await u.Tab("Direct Expense");
        await u.Choose(page, "Category", "Cleaning");
        await u.Fill(page, "Description", "Nothing bought");
        // Amount is left empty, so the page refuses the expense with this message before anything
        // is recorded.
        await u.Press(page, "Record Expense");
        Assert.Equal("Please fill in all required fields.", u.Snacks.Last());

        await u.Tab("Cash Advance");
        await u.Choose(page, "Staff Member", "Omar Farouk");
        // 100000 is more than the drawer holds, so the advance is refused with the drawer message.
        await u.Fill(page, "Amount", "100000");
        await u.Fill(page, "Purpose (e.g., Buy vegetables)", "Too much");
        await u.Press(page, "Give Cash Advance");
        Assert.StartsWith("The drawer holds only", u.Snacks.Last());
        // Neither refused entry changes any summary figure or adds a row.
        Assert.Equal(before, u.Summary);
        Assert.Null(u.Row("Too much"));
    }
}
