/*
 * Checks settings pages through bUnit: receipt edits saved to the API and loaded back, the update
 * page on a build without update support, the list or card layout of the settings menu, and a
 * branch change guarded by a manager PIN. The three static helpers find an input by its label, a
 * switch input by its text and a button by its exact text, taking the first match in each case.
 * The component locals are typed as IRenderedComponent of IComponent so they can be passed to
 * these helpers.
 */
using System.Net.Http.Json;
using IElement = AngleSharp.Dom.IElement;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class SettingsTests(AppFixture app)
{
    /// <summary>
    /// Matches the label's trimmed text exactly and returns the input inside the same control;
    /// First throws while no control matches, which the waits below rely on.
    /// </summary>
    private static IElement Field(IRenderedComponent<IComponent> page, string label) =>
        page.FindAll(".mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!;

    private static IElement Switch(IRenderedComponent<IComponent> page, string label) =>
        page.FindAll(".mud-switch").First(s => s.TextContent.Contains(label)).QuerySelector("input")!;

    private static Task Button(IRenderedComponent<IComponent> page, string text) =>
        page.FindAll("button").First(b => b.TextContent.Trim() == text).ClickAsync(new());

    [Fact]
    public async Task Receipt_settings_edits_are_saved_and_load_back()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        // "Open daily " is 11 characters, so cutting to 20 keeps 9 hex characters of a new Guid,
        // enough to tell this run's footer from earlier ones.
        var footer = $"Open daily {Guid.NewGuid():N}"[..20];
        ui.Render<MudPopoverProvider>();
        IRenderedComponent<IComponent> page = ui.Render<ReceiptSettings>();
        // Passes as soon as Field finds the footer input, that is once the loaded settings have
        // rendered.
        page.WaitForAssertion(() => Field(page, "Footer Line 3"));

        await Field(page, "Footer Line 3").ChangeAsync(footer);
        await Switch(page, "Table Name").ChangeAsync(false);
        await Button(page, "Save Settings");

        var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var held = await api.GetFromJsonAsync<ReceiptSettingsDto>("api/pos/receipt-settings");
        Assert.Equal(footer, held!.FooterLine3);
        // Turning off the Table Name switch is saved as ShowTableName false.
        Assert.False(held.ShowTableName);
        // A fresh render has to load the footer back from the server.
        page = ui.Render<ReceiptSettings>();
        page.WaitForAssertion(() => Assert.Equal(footer, Field(page, "Footer Line 3").GetAttribute("value")));
    }

    [Fact]
    public async Task Software_update_reports_an_unsupported_build_and_offers_no_check()
    {
        await using var ui = app.Render();
        // No sign-in is done here; the update page is rendered on its own.
        var page = ui.Render<AppUpdates>();

        Assert.Contains("Automatic updates aren't available on this build", page.Find(".mud-alert").TextContent);
        Assert.DoesNotContain(page.FindAll("button"), b => b.TextContent.Contains("Check now"));
        var service = ui.Services.GetRequiredService<IAppUpdateService>();
        // The service itself also reports NotSupported, matching the alert.
        Assert.Equal(UpdateStatus.NotSupported, (await service.CheckForUpdateAsync()).Status);
    }

    [Fact]
    public async Task Settings_view_mode_switches_the_sub_pages_to_cards_and_is_kept()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        // List mode is set first so the test starts from the menu layout whatever an earlier test
        // left.
        await ui.Services.GetRequiredService<ViewPreferencesService>().SetSettingsViewModeAsync(ViewMode.List);
        IRenderedComponent<IComponent> page = ui.Render<Settings>();
        // List mode renders the settings sub-pages as 9 nav links.
        Assert.Equal(9, page.FindAll(".mud-nav-link").Count);

        // Turning off compact view switches to cards; the page is rendered again to show the saved
        // mode.
        await Switch(page, "Compact view").ChangeAsync(false);
        page = ui.Render<Settings>();
        Assert.Empty(page.FindAll(".mud-nav-link"));
        await page.FindAll(".cursor-pointer").First(c => c.TextContent.Contains("Receipt")).ClickAsync(new());
        Assert.EndsWith("/settings/receipt", ui.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public async Task Changing_branch_needs_a_valid_manager_pin_then_clears_the_terminal_and_signs_out()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        IRenderedComponent<IComponent> dialogs = ui.Render<MudDialogProvider>();
        IRenderedComponent<IComponent> page = ui.Render<Settings>();
        var config = ui.Services.GetRequiredService<PosConfigurationService>();
        var auth = ui.Services.GetRequiredService<AuthService>();

        // The first manager in the dialog's list is chosen before any PIN is entered.
        await Button(page, "Change branch");
        dialogs.WaitForAssertion(() => dialogs.Find(".manager-list .mud-list-item"));
        await dialogs.Find(".manager-list .mud-list-item").ClickAsync(new());
        async Task Pin(string pin)
        {
            await Field(dialogs, "Enter PIN").InputAsync(pin);
            await Button(dialogs, "Authorize");
        }

        // A wrong PIN leaves the branch configuration and the sign-in in place.
        await Pin("0000");
        dialogs.WaitForAssertion(() => Assert.Contains("Wrong PIN", dialogs.Markup));
        Assert.NotNull(await config.GetBranchConfigAsync());
        Assert.True(auth.IsAuthenticated);

        // The right PIN clears the branch configuration, signs out and sends the terminal to the
        // setup page.
        await Pin("1234");
        dialogs.WaitForAssertion(() => Assert.EndsWith("/pos-setup", ui.Services.GetRequiredService<NavigationManager>().Uri));
        Assert.Null(await config.GetBranchConfigAsync());
        Assert.False(auth.IsAuthenticated);
    }
}
