/*
 * Checks the employee performance page for a custom date range. A yesterday-only range must show
 * one card per staff member the server's report returns, in the same order, with each name and its
 * total sales. A range ending before it starts must show the page's refusal message in an alert
 * while the earlier cards stay in place.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using MudBlazor;
using WelbeRa.App.Shared.Pages;
using static WelbeRa.App.Shared.Pages.EmployeePerformance;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class ReportsTests(AppFixture app)
{
    [Fact]
    public async Task Employee_performance_for_a_chosen_range_shows_what_the_server_counts_and_its_refusal_of_a_range_that_ends_first()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        // A popover provider is rendered for the page's select and date pickers.
        ui.Render(b => { b.OpenComponent<MudPopoverProvider>(0); b.CloseComponent(); });
        var page = ui.Render<EmployeePerformance>();
        var yesterday = DateTime.Today.AddDays(-1);

        async Task Range(DateTime start, DateTime end)
        {
            // The preset is switched to Custom through the select's ValueChanged, then the pickers
            // are set directly: the first takes the start and the second the end.
            await page.InvokeAsync(() => page.FindComponent<MudSelect<DateRangePreset>>().Instance.ValueChanged.InvokeAsync(DateRangePreset.Custom));
            var pickers = page.FindComponents<MudDatePicker>();
            await page.InvokeAsync(() => pickers[0].Instance.DateChanged.InvokeAsync(start));
            await page.InvokeAsync(() => pickers[1].Instance.DateChanged.InvokeAsync(end));
            page.FindAll("button").Single(b => b.TextContent.Contains("Load Report")).Click();
        }

        await Range(yesterday, yesterday);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var report = (await api.GetFromJsonAsync<JsonElement>(
            $"api/pos/reports/staff-performance?branchId={AppFixture.MainBranch}&startDate={yesterday:yyyy-MM-dd}&endDate={DateTime.Today:yyyy-MM-dd}")).GetProperty("data");
        var staff = report.GetProperty("staff").EnumerateArray().ToList();
        Assert.NotEmpty(staff);
        page.WaitForAssertion(() =>
        {
            var cards = page.FindAll(".employee-card");
            Assert.Equal(staff.Count, cards.Count);
            // Zip pairs cards and staff by position, so the page must list staff in the server's
            // order; totals use N2, so 12.5 must appear as "KD12.50".
            foreach (var (card, employee) in cards.Zip(staff))
            {
                Assert.Contains(employee.GetProperty("employeeName").GetString()!, card.TextContent);
                Assert.Contains($"KD{employee.GetProperty("totalSales").GetDecimal():N2}", card.TextContent);
            }
        });

        await Range(DateTime.Today, yesterday);
        page.WaitForAssertion(() => Assert.Contains("The end date must come after the start date.", page.Find(".mud-alert").TextContent));
        // The refused range leaves the earlier cards in place.
        Assert.Equal(staff.Count, page.FindAll(".employee-card").Count);
    }
}
