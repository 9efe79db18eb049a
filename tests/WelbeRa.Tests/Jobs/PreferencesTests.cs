/*
 * Checks that layout, theme and view choices persist across a simulated restart and that the
 * navigation menus lead to real pages. A first view changes the settings and records what was
 * written to localStorage and to the preferences file. A second view built from those writes,
 * along with a freshly created theme service, must read them back. The sidebar's links are then
 * matched against every route in the app assembly, and the More menu is checked to close itself
 * and navigate.
 */
using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class PreferencesTests(AppFixture app)
{
    /// <summary>
    /// A view of the app whose layout and list-view services are scoped as MauiProgram registers
    /// them, so they reach this view's JS runtime; bUnit's stands in for the WebView's localStorage.
    /// </summary>
    private BunitContext View(IEnumerable<(string Key, string Value)> localStorage)
    {
        var ui = app.Render();
        ui.Services.AddScoped<LayoutService>();
        ui.Services.AddScoped<ViewPreferencesService>();
        // Each stored pair is returned by getItem for its key, which is how the second view sees
        // what the first one wrote.
        foreach (var (key, value) in localStorage)
            ui.JSInterop.Setup<string?>("localStorage.getItem", key).SetResult(value);
        return ui;
    }

    [Fact]
    public async Task Theme_sidebar_and_view_choices_survive_a_restart_and_the_menus_lead_to_pages()
    {
        await using (var before = View([]))
        {
            await app.SignInAsync(before);
            var settings = before.Render<Settings>();
            // Dark mode on and compact view off; only the compact switch and the sidebar toggle
            // are expected to go to localStorage.
            settings.FindAll(".mud-switch input").Single(i => i.Closest("label")!.TextContent.Contains("Dark mode")).Change(true);
            settings.FindAll(".mud-switch input").Single(i => i.Closest("label")!.TextContent.Contains("Compact view")).Change(false);
            before.Render<DesktopSidebar>().Find("button.sidebar-toggle").Click();
            // Collects every setItem call as a (key, value) pair in call order, then reused as the
            // second view's storage.
            var written = before.JSInterop.Invocations["localStorage.setItem"].Select(i => ((string)i.Arguments[0]!, (string)i.Arguments[1]!)).ToList();
            Assert.Equal([("settings-view-mode", "Grid"), ("sidebar-collapsed", "true")], written);
            // The theme choice is kept in preferences.json under the app data directory rather
            // than in localStorage.
            Assert.Contains("Dark", File.ReadAllText(Path.Combine(FileSystem.AppDataDirectory, "preferences.json")));

            // The restart: services made anew read what was kept.
            await using var after = View(written);
            // Created through ActivatorUtilities, so it is a new instance that has to load the
            // theme from the file.
            var theme = ActivatorUtilities.CreateInstance<ThemeService>(app.App.Services);
            await theme.InitializeAsync();
            Assert.True(theme.IsDarkMode);
            await after.Services.GetRequiredService<LayoutService>().InitializeAsync("Win32NT");
            var sidebar = after.Render<DesktopSidebar>();
            Assert.Contains("collapsed", sidebar.Find(".desktop-sidebar").ClassName);
            // Compact view was turned off, so Settings shows cards and renders no nav menu.
            Assert.Empty(after.Render<Settings>().FindAll(".mud-navmenu"));

            var navigation = after.Services.GetRequiredService<NavigationManager>();
            sidebar.Find("a[href='unsynced']").Click();
            Assert.EndsWith("/unsynced", navigation.Uri);
            navigation.NavigateTo("expenses");
            sidebar.WaitForAssertion(() => Assert.Equal("expenses", sidebar.Find("a.active").GetAttribute("href")));
            // Route templates lose their leading slash so they compare with the sidebar's relative
            // hrefs such as "expenses".
            var routes = typeof(MainLayout).Assembly.GetTypes().SelectMany(t => t.GetCustomAttributes<RouteAttribute>()).Select(r => r.Template.TrimStart('/'));
            // Expects 12 sidebar links, each of which must name a declared route.
            Assert.Equal(12, sidebar.FindAll("a[href]").Count);
            Assert.All(sidebar.FindAll("a[href]"), a => Assert.Contains(a.GetAttribute("href"), routes));
        }

        await using var ui = View([]);
        var closed = false;
        // OnClose sets a flag, so the test can see that following a link closes the menu.
        var more = ui.Render<MoreMenu>(p => p.Add(m => m.OnClose, () => closed = true));
        more.FindAll(".mud-nav-link").Single(a => a.TextContent.Contains("Employee Performance")).Click();
        Assert.True(closed);
        Assert.EndsWith("/reports/employee-performance", ui.Services.GetRequiredService<NavigationManager>().Uri);
    }
}
