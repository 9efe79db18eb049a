/*
 * Checks that choosing the delivery card on the new-order page resets a cart that already had a
 * table and a percentage discount. The order type becomes Delivery and is marked as explicitly
 * set, the table and discount are cleared, and navigation moves on to customer selection.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class NewOrderTests(AppFixture app)
{
    [Fact]
    public async Task Choosing_delivery_starts_a_fresh_delivery_cart_and_goes_on_to_the_customer()
    {
        await using var ui = app.Render();
        await app.SignInAsync(ui);
        var navigation = ui.Services.GetRequiredService<NavigationManager>();
        // The cart is built here and passed as a parameter, so the test can read the state the
        // page leaves in it.
        var cart = new CartState();
        cart.SetTable(Guid.NewGuid(), "T4", 3);
        cart.SetDiscount(10, isPercentage: true);

        var page = ui.Render<NewOrder>(p => p.Add(x => x.CartState, cart));
        // Wait for the page's setup check, which may first send a terminal that is not ready elsewhere.
        page.WaitForState(() => page.RenderCount > 1, TimeSpan.FromSeconds(10));
        // Finding and clicking run in one dispatcher call, so no render comes between them.
        await ui.Renderer.Dispatcher.InvokeAsync(() =>
            page.FindAll(".order-type-card").Single(c => c.TextContent.Contains("Delivery")).ClickAsync(new()));

        Assert.Equal(OrderType.Delivery, cart.OrderType);
        Assert.True(cart.IsOrderTypeExplicitlySet);
        Assert.Null(cart.SelectedTableId);
        Assert.Equal(0, cart.DiscountValue);
        Assert.EndsWith("/select-customer", navigation.Uri);
    }
}
