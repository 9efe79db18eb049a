/*
 * Searches customers by a typed term. Choosing one stores the customer in the cascaded cart and
 * moves to that customer's address selection; pressing Enter in the field also runs the search.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Customers;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Finds the customer of a delivery by name or phone; choosing one puts them in the cart and goes
/// on to their delivery address.
/// </summary>
[Layout(typeof(MainLayout))]
public partial class SelectCustomer
{
    [Inject] private ICustomerClient CustomerClient { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    [CascadingParameter] public CartState? CartState { get; set; }

    private string searchTerm = "";
    private string searchedFor = "";
    private bool isSearching;
    private string? errorMessage;
    private List<CustomerSearchResultDto>? results;

    private async Task OnKeyUp(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
            await Search();
    }

    private async Task Search()
    {
        // A blank term is ignored and leaves the previous results in place.
        if (string.IsNullOrWhiteSpace(searchTerm))
            return;

        isSearching = true;
        errorMessage = null;
        // searchedFor keeps the trimmed term behind the current results, apart from the text still
        // being typed.
        searchedFor = searchTerm.Trim();
        var result = await CustomerClient.SearchCustomersAsync(searchedFor);
        // A failed search keeps the previous results; results stays null until the first
        // successful search.
        if (result.IsSuccess)
            results = result.Data ?? new();
        else
            errorMessage = result.Errors?.FirstOrDefault() ?? "The customer search failed.";
        isSearching = false;
    }

    private void ChooseCustomer(CustomerSearchResultDto customer)
    {
        // With no cascaded cart the customer is not stored, but the page still navigates.
        CartState?.SetCustomer(customer.Id, customer.FullName);
        Navigation.NavigateTo($"/select-address/{customer.Id}");
    }

    private void GoBack() => Navigation.NavigateTo("/new-order");
}
