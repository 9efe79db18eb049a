/*
 * Renders the Login page in the app's test host and signs in twice through its inputs. A wrong
 * password must show an error alert and leave the user on /login, unauthenticated. The right
 * password must move on to /pos-setup with the account's display name set.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class SignInTests(AppFixture app)
{
    [Fact]
    public async Task Wrong_password_shows_the_error_and_stays_then_the_right_one_goes_where_the_checks_lead()
    {
        using var ui = app.Render();
        // Clearing the saved POS configuration first makes a successful sign-in lead to
        // /pos-setup.
        await ui.Services.GetRequiredService<PosConfigurationService>().ClearConfigAsync();
        var navigation = ui.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("/login");
        var page = ui.Render<Login>();

        void SignIn(string password)
        {
            // Inputs are found by position, so adding or reordering fields on the page breaks this
            // helper.
            var fields = page.FindAll("input");
            fields[0].Change("manager@demo.welbera.test");
            fields[1].Change(password);
            fields[2].Change("welbera-demo");
            page.FindAll("button").Single(b => b.TextContent.Contains("Sign in")).Click();
        }

        SignIn("not-the-password");
        page.WaitForAssertion(() => Assert.Contains("Wrong sign-in name or password", page.Find(".mud-alert").TextContent));
        Assert.EndsWith("/login", navigation.Uri);
        Assert.False(ui.Services.GetRequiredService<AuthService>().IsAuthenticated);

        SignIn("Manager#2025");
        // The navigation is polled for up to ten seconds because it follows asynchronous sign-in
        // work.
        page.WaitForAssertion(() => Assert.EndsWith("/pos-setup", navigation.Uri), TimeSpan.FromSeconds(10));
        Assert.Equal("Layla Hassan", ui.Services.GetRequiredService<AuthService>().UserName);
    }
}
