using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using WelbeRa.App.Shared.Pages;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Tests;

[Collection(AppCollection.Name)]
public class DeliveryAddressTests(AppFixture app)
{
    private static Task Press(BunitContext ui, IRenderedComponent<SelectAddress> page, string text) => ui.Renderer.Dispatcher.InvokeAsync(() =>
        page.FindAll("button").Single(b => b.TextContent.Trim() == text).ClickAsync(new()));

    private async Task<(BunitContext Ui, IRenderedComponent<SelectAddress> Page, CartState Cart)> OpenAsync(string customerId)
    {
        var ui = app.Render();
        await app.SignInAsync(ui);
        ui.Render<MudPopoverProvider>();
        var cart = new CartState();
        var page = ui.Render<SelectAddress>(p => p.Add(x => x.CustomerId, Guid.Parse(customerId)).Add(x => x.CartState, cart));
        // The saved addresses show once both the customer and the areas have loaded.
        page.WaitForAssertion(() => page.Find(".address-card"), TimeSpan.FromSeconds(10));
        return (ui, page, cart);
    }

    [Fact]
    public async Task Another_saved_address_goes_into_the_cart_of_a_delivery()
    {
        var (ui, page, cart) = await OpenAsync("cc000000-0000-4000-8000-000000000001");
        await using var _ = ui;
        await ui.Renderer.Dispatcher.InvokeAsync(() =>
            page.FindAll(".address-card").Single(c => c.TextContent.Contains("Al Hamra Tower")).ClickAsync(new()));
        await Press(ui, page, "Continue with Selected Address");

        Assert.Equal(Guid.Parse("ad000000-0000-4000-8000-000000000002"), cart.SelectedAddressId);
        Assert.Equal("Al Hamra Tower, floor 31, Office 3104, Sharq", cart.SelectedAddressText);
        Assert.Equal(OrderType.Delivery, cart.OrderType);
        Assert.EndsWith("/menu", ui.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public async Task A_new_address_needs_a_line_and_an_area_of_its_governorate_then_is_saved_and_chosen()
    {
        const string customer = "cc000000-0000-4000-8000-000000000002";
        var (ui, page, cart) = await OpenAsync(customer);
        await using var _ = ui;
        Task Choose(int select, string value) => page.InvokeAsync(() => page.FindComponents<MudSelect<string>>()[select].Instance.ValueChanged.InvokeAsync(value));

        await Press(ui, page, "Add New Address");
        await Press(ui, page, "Save & Select This Address");
        Assert.Contains("Please enter an address", page.Find(".mud-alert").TextContent);

        page.Find("input[type='text']").Change("Block 2, Street 4, House 16");
        await Choose(0, "Capital");
        await Choose(1, "Sharq");
        await Choose(0, "Hawalli");
        await Press(ui, page, "Save & Select This Address");
        Assert.Contains("Area is required", page.Find(".mud-alert").TextContent);

        await Choose(1, "Jabriya");
        await Press(ui, page, "Save & Select This Address");
        Assert.Equal("Block 2, Street 4, House 16, Jabriya", cart.SelectedAddressText);
        Assert.Equal(OrderType.Delivery, cart.OrderType);

        using var api = await app.ApiAsAsync("manager@demo.welbera.test", "Manager#2025");
        var saved = (await api.GetFromJsonAsync<JsonElement>($"api/pos/customers/{customer}")).GetProperty("addresses").EnumerateArray()
            .Single(a => a.GetProperty("id").GetGuid() == cart.SelectedAddressId);
        Assert.Equal("Jabriya", saved.GetProperty("areaName").GetString());
    }
}
