/*
 * Tests the offline PIN sign-in store resolved from the app: a captured staff profile signs in by
 * name and PIN for its own branch until repeated failures lock it.
 */
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Services.Offline;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class OfflineSignInTests(AppFixture app)
{
    [Fact]
    public async Task Offline_pin_locks_the_profile_after_the_allowed_failures()
    {
        using var scope = app.App.Services.CreateScope();
        var store = scope.ServiceProvider.GetRequiredService<OfflineSignInStore>();
        var branch = Guid.NewGuid();
        await store.SaveAsync(new OfflineSignInStore.Capture(
            Guid.NewGuid(), "night.cashier", null, "Night Cashier", "welbera-demo", branch, "2468",
            "access", "refresh", DateTime.UtcNow.AddHours(1), DateTime.UtcNow.AddDays(7), ["POS.Orders.Create"], []));

        // The name is given in a different case from the one saved, so the lookup must ignore
        // case.
        var signedIn = await store.VerifyAsync("Night.Cashier", "2468", branch);
        Assert.Equal(OfflineSignInStore.Status.SignedIn, signedIn.Status);
        Assert.Equal(["POS.Orders.Create"], signedIn.Session!.Permissions);

        // Each wrong PIN counts down, so with MaxFailedAttempts of N the first N−1 failures report
        // N−1 down to 1 tries left, and the next one locks.
        for (var left = OfflineStaffProfile.MaxFailedAttempts - 1; left > 0; left--)
        {
            var wrong = await store.VerifyAsync("night.cashier", "0000", branch);
            Assert.Equal((OfflineSignInStore.Status.WrongPin, left), (wrong.Status, wrong.AttemptsLeft));
        }
        Assert.Equal(OfflineSignInStore.Status.Locked, (await store.VerifyAsync("night.cashier", "0000", branch)).Status);
        // Once locked, even the right PIN is refused, and another branch id finds no profile at
        // all.
        Assert.Equal(OfflineSignInStore.Status.Locked, (await store.VerifyAsync("night.cashier", "2468", branch)).Status);
        Assert.Equal(OfflineSignInStore.Status.NotAvailable, (await store.VerifyAsync("night.cashier", "2468", Guid.NewGuid())).Status);
    }
}
