/*
 * Checks staff shifts through the clock page and the shift list, confirming each outcome through
 * the shifts API. One staff member clocks in with a PIN after a wrong one, takes a break and
 * clocks out with notes kept. Another is clocked in and out on behalf by the signed-in user
 * without any PIN. A shift opened through the API is found in the list, given a break and closed
 * with notes from the dialog. The Press helper retries until an enabled button is there, since
 * buttons are disabled while a call runs.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using WelbeRa.App.Shared.Pages;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class ShiftTests(AppFixture app)
{
    /// <summary>
    /// Employee ids matched against each shift's employeeId; the first belongs to the staff member
    /// who enters a PIN and the second to the one clocked in on behalf.
    /// </summary>
    private const string Waiter = "a1000000-0000-4000-8000-000000000101";
    private const string Runner = "a1000000-0000-4000-8000-000000000102";
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>Clicks the button with this text once it is there and enabled (not while a call runs).</summary>
    private static void Press(IRenderedComponent<IComponent> cut, string text) =>
        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Trim() == text && !b.HasAttribute("disabled")).Click(), Wait);

    /// <summary>The shifts the server holds for one employee at Salmiya Main, newest first.</summary>
    private async Task<List<JsonElement>> ShiftsOf(string employeeId)
    {
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var all = await api.GetFromJsonAsync<JsonElement>($"api/pos/shifts/branch/{AppFixture.MainBranch}");
        // Keeps only shifts whose employeeId matches; the tests take element 0 as the latest, so
        // they rely on the server's ordering.
        return all.GetProperty("data").EnumerateArray().Where(s => s.GetProperty("employeeId").GetString() == employeeId).ToList();
    }

    private async Task<IRenderedComponent<ClockInOut>> ClockPageAsync(BunitContext ui, string name)
    {
        await app.SignInAsync(ui);
        var page = ui.Render<ClockInOut>();
        // The click is inside the wait so it retries until the staff cards have loaded, and Single
        // throws if the name matches no card or more than one.
        page.WaitForAssertion(() => page.FindAll(".staff-card").Single(c => c.TextContent.Contains(name)).Click(), Wait);
        return page;
    }

    [Fact]
    public async Task Staff_clock_in_with_their_pin_after_a_wrong_one_take_a_break_and_clock_out()
    {
        await using var ui = app.Render();
        var page = await ClockPageAsync(ui, "Hana Saleh");

        page.Find("input[type=password]").Input("1111");
        Press(page, "Continue");
        // A wrong PIN costs one attempt and the page reports how many are left.
        page.WaitForAssertion(() => Assert.Contains("Wrong PIN. 2 attempt(s) left.", page.Markup), Wait);
        page.Find("input[type=password]").Input("2468");
        Press(page, "Continue");
        // The right PIN shows the not-clocked-in state, where notes can be entered before clocking
        // in.
        page.WaitForAssertion(() => Assert.Contains("Not Clocked In", page.Markup), Wait);
        page.Find("textarea").Change("Evening cover");
        Press(page, "Clock In");
        Press(page, "Start Break");
        page.WaitForAssertion(() => Assert.Contains("On break since", page.Markup), Wait);
        Press(page, "End Break");
        Press(page, "Clock Out");
        page.WaitForAssertion(() => Assert.Contains("Select Staff Member", page.Markup), Wait);

        // The newest shift for this employee must be closed and carry the notes typed before
        // clocking in.
        var shift = (await ShiftsOf(Waiter))[0];
        Assert.Equal("Closed", shift.GetProperty("status").GetString());
        Assert.Equal("Evening cover", shift.GetProperty("notes").GetString());
    }

    [Fact]
    public async Task A_caller_is_clocked_in_and_out_on_behalf_by_the_signed_in_user_without_credentials()
    {
        await using var ui = app.Render();
        var page = await ClockPageAsync(ui, "Yousef Ali");

        page.WaitForAssertion(() => Assert.Contains("Clock in on behalf", page.Markup), Wait);
        // No PIN field is shown for an on-behalf clock-in.
        Assert.Empty(page.FindAll("input[type=password]"));
        Press(page, "Clock In");
        page.WaitForAssertion(() => Assert.Contains("Clock Out", page.Markup), Wait);
        var shift = (await ShiftsOf(Runner))[0];
        Assert.Equal("Active", shift.GetProperty("status").GetString());
        // The shift records the signed-in user as the one who clocked this person in.
        Assert.Equal("Layla Hassan", shift.GetProperty("clockedInByName").GetString());

        Press(page, "Clock Out");
        page.WaitForAssertion(() => Assert.Contains("Select Staff Member", page.Markup), Wait);
        Assert.Equal("Closed", (await ShiftsOf(Runner))[0].GetProperty("status").GetString());
    }

    [Fact]
    public async Task A_running_shift_opened_from_the_list_takes_a_break_and_is_closed_with_notes()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        // The shift is opened through the API so the test starts from a running shift, and its id
        // picks out this shift afterwards.
        var opened = await api.PostAsJsonAsync("api/pos/shifts/open", new { branchId = AppFixture.MainBranch, employeeId = Waiter });
        var id = (await opened.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data").GetProperty("id").GetString();
        ui.Render(b => { b.OpenComponent<MudPopoverProvider>(0); b.CloseComponent(); });
        var dialogs = ui.Render<MudDialogProvider>();
        var page = ui.Render<Shifts>();

        // First is used because an earlier test may leave more than one matching card; only this
        // shift's id is checked later.
        page.WaitForAssertion(() => page.FindAll(".shift-card").First(c => c.TextContent.Contains("Hana Saleh") && c.TextContent.Contains("Active")).Click(), Wait);
        Press(dialogs, "Start Break");
        page.WaitForAssertion(() => Assert.Contains("On break since", page.Markup), Wait);
        Press(dialogs, "End Break");
        Press(dialogs, "Close Shift");
        // The first Close Shift opens a confirmation holding a notes textarea; the last textarea
        // is the confirmation's, and the last Close Shift button confirms it.
        dialogs.WaitForAssertion(() => dialogs.FindAll("textarea").Last().Change("Left early"), Wait);
        dialogs.FindAll("button").Last(b => b.TextContent.Trim() == "Close Shift").Click();
        // The details dialog closes once the shift is closed.
        dialogs.WaitForAssertion(() => Assert.DoesNotContain("Shift Details", dialogs.Markup), Wait);

        var shift = (await ShiftsOf(Waiter)).Single(s => s.GetProperty("id").GetString() == id);
        Assert.Equal("Closed", shift.GetProperty("status").GetString());
        Assert.Equal("Left early", shift.GetProperty("closeNotes").GetString());
        // No active card remains for this staff member after the close.
        Assert.DoesNotContain(page.FindAll(".shift-card"), c => c.TextContent.Contains("Hana Saleh") && c.TextContent.Contains("Active"));
    }
}
