/*
 * Lets the user pick one of a customer's saved delivery addresses, or create a new one, and then
 * records that choice in the cascaded cart state and moves on to the menu. On initialization, the
 * customer (with its addresses) and the governorate/area lists load in parallel. The markup is
 * built by hand in BuildRenderTree, which reads the private fields, while the event handlers
 * change those fields and request re-renders. A nested input model holds the new-address form,
 * whose area choices are filtered by the chosen governorate. Both the save path and the continue
 * path end by writing an address id and display text to the cart, setting the order type to
 * delivery and navigating away.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.CustomerAddresses;
using WelbeRa.Shared.Models.POS.Customers;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Page for selecting or adding a delivery address for a customer.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/select-address/{CustomerId:guid}")]
public class SelectAddress : ComponentBase
{
    /// <summary>
    /// Comes from the route segment, and the guid constraint means only a valid Guid reaches this
    /// page; it is used both to load the customer and as the owner of any new address.
    /// </summary>
    [Parameter]
    public Guid CustomerId { get; set; }

    /// <summary>
    /// Supplied by an ancestor, so it may be missing; every cart update uses a null-conditional
    /// call, so without it the address is not recorded but navigation still happens.
    /// </summary>
    [CascadingParameter]
    public CartState? CartState { get; set; }

    /// <summary>
    /// Injected services are assigned by the framework before initialization; null! only silences
    /// the nullable warning.
    /// </summary>
    [Inject]
    private AreaService AreaService { get; set; } = null!;

    [Inject]
    private ICustomerClient CustomerClient { get; set; } = null!;

    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Starts true so the first render shows the spinner instead of an empty address list.
    /// </summary>
    private bool isLoading = true;
    private CustomerDto? customer;
    private List<CustomerAddressDto>? addresses;
    /// <summary>
    /// Drives both the highlighted card and whether the continue button is rendered at all; null
    /// means nothing is selected.
    /// </summary>
    private Guid? selectedAddressId;
    /// <summary>
    /// A non-empty value shows the error alert with its Retry button above the rest of the page.
    /// </summary>
    private string? errorMessage;

    // Add new address state
    private bool showAddAddress = false;
    /// <summary>
    /// True while a create request is in flight; it disables the save button and shows a small
    /// spinner inside it.
    /// </summary>
    private bool isAddingAddress = false;
    private string? addAddressError;
    /// <summary>
    /// Replaced with a fresh instance each time the form is opened, so earlier input does not carry
    /// over.
    /// </summary>
    private NewAddressInput newAddress = new();
    /// <summary>
    /// The full governorate-to-area list, filled once at startup and used to build the governorate
    /// dropdown.
    /// </summary>
    private List<GovernorateAreas> governorateAreas = new();
    /// <summary>
    /// The areas of the currently chosen governorate only; OnGovernorateChanged rebuilds it and the
    /// area dropdown lists it.
    /// </summary>
    private List<AreaItem> filteredAreas = new();

    protected override async Task OnInitializedAsync()
    {
        // Both loads start before either is awaited, so the customer request and the area request
        // run at the same time rather than one after the other.
        await Task.WhenAll(LoadCustomer(), LoadAreas());
    }

    private async Task LoadAreas()
    {
        // Passes a fixed region code; the result replaces the empty list the field started with.
        governorateAreas = await AreaService.GetAreasAsync("KW");
    }

    /// <summary>
    /// Handles a new governorate choice and clears the area fields, because an area picked under
    /// the old governorate would not belong to the new one.
    /// </summary>
    private void OnGovernorateChanged(string governorate)
    {
        newAddress.Governorate = governorate;
        newAddress.AreaName = "";
        newAddress.AreaId = null;
        // An unknown value or the "" placeholder matches no governorate and yields an empty list,
        // so the area dropdown then offers only its placeholder.
        filteredAreas = governorateAreas.FirstOrDefault(g => g.Governorate == governorate)?.Areas ?? new();
    }

    private void OnAreaChanged(string areaName)
    {
        newAddress.AreaName = areaName;
        // Matches by name; if names repeat, the first match wins, and the placeholder "" or an
        // unknown name leaves AreaId null.
        var area = filteredAreas.FirstOrDefault(a => a.Name == areaName);
        newAddress.AreaId = area?.Id;
    }

    /// <summary>
    /// Used at startup and again by the Retry button; it resets the error and spinner state first,
    /// so a retry clears a stale message.
    /// </summary>
    private async Task LoadCustomer()
    {
        isLoading = true;
        errorMessage = null;
        // Requests a render before the await so the spinner shows while the request is pending.
        StateHasChanged();

        var result = await CustomerClient.GetByIdAsync(CustomerId);
        if (result.IsSuccess && result.Data is not null)
        {
            customer = result.Data;
            // A customer with no address collection becomes an empty list, which the render treats
            // the same as no saved addresses.
            addresses = customer.Addresses?.ToList() ?? new();

            // Pre-select default or first address
            var defaultAddress = addresses.FirstOrDefault(a => a.IsDefaultDelivery)
                                 ?? addresses.FirstOrDefault();
            // Prefers the address flagged as default and otherwise takes the first one; for
            // example, with three addresses where only the second is default, the second is
            // selected, and with none flagged the first is; an empty list leaves no selection,
            // which hides the continue button.
            if (defaultAddress is not null)
            {
                selectedAddressId = defaultAddress.Id;
            }
        }
        else
        {
            // Shows the first error the client returned, or a generic message if it returned none.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load customer";
        }

        // No explicit render is needed here, because the framework re-renders after
        // OnInitializedAsync and after the Retry click's callback completes.
        isLoading = false;
    }

    /// <summary>
    /// Called from a card click; the radio on each card only reflects the selection and has no
    /// handler of its own.
    /// </summary>
    private void SelectAddressItem(CustomerAddressDto address)
    {
        selectedAddressId = address.Id;
        StateHasChanged();
    }

    private void ContinueWithSelectedAddress()
    {
        // Needs both a selection and a loaded list; otherwise the click does nothing.
        if (!selectedAddressId.HasValue || addresses is null) return;

        var selectedAddress = addresses.FirstOrDefault(a => a.Id == selectedAddressId);
        if (selectedAddress is null) return;

        // Build full address string
        var fullAddress = string.IsNullOrEmpty(selectedAddress.AddressLine2)
            ? $"{selectedAddress.AddressLine1}, {selectedAddress.City}"
            : $"{selectedAddress.AddressLine1}, {selectedAddress.AddressLine2}, {selectedAddress.City}";

        // Update cart state
        CartState?.SetDeliveryAddress(selectedAddress.Id, fullAddress);
        // Sets the delivery address before the order type, and both are set before navigation so
        // the menu page sees them.
        CartState?.SetOrderType(OrderType.Delivery);

        // Navigate to menu
        Navigation.NavigateTo("/menu");
    }

    /// <summary>
    /// Serves as both the open and the cancel action; only opening resets the form and its error,
    /// so cancelling simply hides the form.
    /// </summary>
    private void ToggleAddAddress()
    {
        showAddAddress = !showAddAddress;
        if (showAddAddress)
        {
            newAddress = new NewAddressInput();
            addAddressError = null;
        }
    }

    /// <summary>
    /// Checks the two required fields in order and stops at the first one missing, so an empty form
    /// reports only the address message.
    /// </summary>
    private async Task AddNewAddress()
    {
        if (string.IsNullOrWhiteSpace(newAddress.AddressLine1))
        {
            addAddressError = "Please enter an address";
            return;
        }

        // The governorate is not checked on its own, but an area can only be picked after a
        // governorate, because the area dropdown stays disabled until then.
        if (string.IsNullOrWhiteSpace(newAddress.AreaName))
        {
            addAddressError = "Area is required";
            return;
        }

        // Sets the busy flag and renders before the request, so the save button is disabled while
        // the request is pending.
        isAddingAddress = true;
        addAddressError = null;
        StateHasChanged();

        // Maps the form onto the request: the area name goes into City, the governorate into
        // StateProvince, and the country is fixed.
        var request = new WelbeRa.Shared.Models.POS.CustomerAddresses.CreateCustomerAddressRequest
        {
            CustomerId = CustomerId,
            AddressLine1 = newAddress.AddressLine1,
            AddressLine2 = newAddress.AddressLine2,
            City = newAddress.AreaName,
            StateProvince = newAddress.Governorate,
            Country = "Kuwait",
            IsDefaultDelivery = newAddress.IsDefaultDelivery,
            AreaId = newAddress.AreaId
        };

        // On success the new address is not added to the local list, since the page navigates away
        // instead.
        var result = await CustomerClient.CreateAddressAsync(CustomerId, request);
        if (result.IsSuccess && result.Data is not null)
        {
            // Update cart state with the new address
            var fullAddress = string.IsNullOrEmpty(newAddress.AddressLine2)
                ? $"{newAddress.AddressLine1}, {newAddress.AreaName}"
                : $"{newAddress.AddressLine1}, {newAddress.AddressLine2}, {newAddress.AreaName}";

            CartState?.SetDeliveryAddress(result.Data.Id, fullAddress);
            CartState?.SetOrderType(OrderType.Delivery);

            Navigation.NavigateTo("/menu");
        }
        else
        {
            addAddressError = result.Errors?.FirstOrDefault() ?? "Failed to create address";
        }

        // Runs on both outcomes; after a failure it re-enables the save button and shows the error
        // inside the form.
        isAddingAddress = false;
        StateHasChanged();
    }

    private void GoBack()
    {
        // Returns to the customer picker without changing the cart.
        Navigation.NavigateTo("/select-customer");
    }

    private string GetAddressCardClass(Guid addressId)
    {
        // The class names match the inline style block, where "selected" adds the primary-colored
        // border and tint.
        return selectedAddressId == addressId ? "address-card selected" : "address-card";
    }

    /// <summary>
    /// Sequence numbers are fixed literals per code position, which the diffing relies on; a loop
    /// reuses the same number for each iteration, so new calls need their own constant numbers, not
    /// computed ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Header with customer info and back button
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(4, "Class", "mb-3");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenElement(6, "div");
            header.OpenComponent<MudText>(7);
            header.AddComponentParameter(8, "Typo", Typo.h5);
            header.AddAttribute(9, "ChildContent", (RenderFragment)(title => title.AddContent(10, "Select Delivery Address")));
            header.CloseComponent();
            if (customer is not null)
            {
                header.OpenComponent<MudText>(11);
                header.AddComponentParameter(12, "Typo", Typo.body2);
                header.AddComponentParameter(13, "Color", Color.Secondary);
                header.AddAttribute(14, "ChildContent", (RenderFragment)(info =>
                {
                    info.AddContent(15, customer.FullName);
                    info.AddContent(16, " - ");
                    info.AddContent(17, customer.PhoneNumber);
                }));
                header.CloseComponent();
            }
            header.CloseElement();

            header.OpenComponent<MudButton>(19);
            header.AddComponentParameter(20, "Variant", Variant.Outlined);
            header.AddComponentParameter(21, "StartIcon", Icons.Material.Filled.ArrowBack);
            header.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            header.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(24, "Back")));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        // Shown alongside, not in place of, the rest of the page; the Retry button calls
        // LoadCustomer directly.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            builder.OpenComponent<MudAlert>(25);
            builder.AddComponentParameter(26, "Severity", Severity.Error);
            builder.AddComponentParameter(27, "Class", "mb-3");
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(29, errorMessage);
                alert.OpenComponent<MudButton>(31);
                alert.AddComponentParameter(32, "Variant", Variant.Text);
                alert.AddComponentParameter(33, "Color", Color.Error);
                alert.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadCustomer));
                alert.AddComponentParameter(35, "Class", "ml-2");
                alert.AddAttribute(36, "ChildContent", (RenderFragment)(content => content.AddContent(37, "Retry")));
                alert.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The spinner, the saved list and nothing at all are mutually exclusive; a null or empty
        // list skips both the heading and the divider, leaving only the add button.
        if (isLoading)
        {
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "d-flex justify-center align-center");
            builder.AddAttribute(40, "style", "height: 200px;");
            builder.OpenComponent<MudProgressCircular>(41);
            builder.AddComponentParameter(42, "Color", Color.Primary);
            builder.AddComponentParameter(43, "Indeterminate", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (addresses?.Any() == true)
        {
            // Saved addresses
            builder.OpenComponent<MudText>(44);
            builder.AddComponentParameter(45, "Typo", Typo.subtitle1);
            builder.AddComponentParameter(46, "Class", "mb-2");
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(title => title.AddContent(48, "Saved Addresses")));
            builder.CloseComponent();

            builder.OpenComponent<MudStack>(50);
            builder.AddComponentParameter(51, "Spacing", 2);
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(list =>
            {
                // Each iteration of foreach has its own variable, so each card's click lambda
                // captures its own address and not the last one in the list.
                foreach (var address in addresses)
                {
                    list.OpenComponent<MudPaper>(53);
                    list.AddComponentParameter(54, "Elevation", 2);
                    list.AddComponentParameter(55, "Class", GetAddressCardClass(address.Id));
                    list.AddComponentParameter(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAddressItem(address)));
                    // Card contents are built by RenderAddressCard, which reads selectedAddressId
                    // to decide whether the radio is checked.
                    list.AddAttribute(57, "ChildContent", (RenderFragment)(card => RenderAddressCard(card, address)));
                    list.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // Separates saved addresses from the add button and is only rendered when the list has
            // entries.
            builder.OpenComponent<MudDivider>(103);
            builder.AddComponentParameter(104, "Class", "my-4");
            builder.CloseComponent();
        }

        // Toggle for the new address form
        builder.OpenComponent<MudButton>(105);
        // The add/cancel toggle is rendered in every state, including while loading, and its label
        // follows showAddAddress.
        builder.AddComponentParameter(106, "Variant", Variant.Outlined);
        builder.AddComponentParameter(107, "Color", Color.Primary);
        builder.AddComponentParameter(108, "StartIcon", Icons.Material.Filled.Add);
        builder.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAddAddress));
        builder.AddComponentParameter(110, "FullWidth", true);
        builder.AddComponentParameter(111, "Class", "mb-3");
        builder.AddAttribute(112, "ChildContent", (RenderFragment)(content => content.AddContent(113, showAddAddress ? "Cancel" : "Add New Address")));
        builder.CloseComponent();

        // The form body comes from RenderNewAddressForm, passed as a method group turned into a
        // RenderFragment.
        if (showAddAddress)
        {
            builder.OpenComponent<MudPaper>(114);
            builder.AddComponentParameter(115, "Elevation", 1);
            builder.AddComponentParameter(116, "Class", "pa-4 mb-4");
            builder.AddAttribute(117, "ChildContent", (RenderFragment)RenderNewAddressForm);
            builder.CloseComponent();
        }

        // Hidden until some address is selected, so ContinueWithSelectedAddress's guard is a
        // second check.
        if (selectedAddressId.HasValue)
        {
            builder.OpenComponent<MudButton>(200);
            builder.AddComponentParameter(201, "Variant", Variant.Filled);
            builder.AddComponentParameter(202, "Color", Color.Primary);
            builder.AddComponentParameter(203, "Size", Size.Large);
            builder.AddComponentParameter(204, "FullWidth", true);
            builder.AddComponentParameter(205, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ContinueWithSelectedAddress));
            builder.AddComponentParameter(206, "Class", "mt-4");
            builder.AddAttribute(207, "ChildContent", (RenderFragment)(content => content.AddContent(208, "Continue with Selected Address")));
            builder.CloseComponent();
        }

        // The stylesheet is emitted with the page and defines the card, hover and selected looks,
        // using MudBlazor palette CSS variables for the selected colors.
        builder.AddMarkupContent(209, "<style>\r\n    .address-card {\r\n        cursor: pointer;\r\n        transition: all 0.2s ease;\r\n        border-radius: 12px !important;\r\n        border: 2px solid transparent;\r\n    }\r\n\r\n    .address-card:hover {\r\n        transform: translateY(-1px);\r\n        box-shadow: 0 4px 12px rgba(0,0,0,0.1) !important;\r\n    }\r\n\r\n    .address-card.selected {\r\n        border-color: var(--mud-palette-primary);\r\n        background-color: rgba(var(--mud-palette-primary-rgb), 0.05);\r\n    }\r\n</style>");
    }

    /// <summary>
    /// Lays out one card: the address lines on the left, with a "Default" chip when flagged, and a
    /// radio on the right.
    /// </summary>
    private void RenderAddressCard(RenderTreeBuilder card, CustomerAddressDto address)
    {
        card.OpenComponent<MudStack>(58);
        card.AddComponentParameter(59, "Row", true);
        card.AddComponentParameter(60, "Justify", (Justify?)Justify.SpaceBetween);
        card.AddComponentParameter(61, "AlignItems", (AlignItems?)AlignItems.Start);
        card.AddComponentParameter(62, "Class", "pa-3");
        card.AddAttribute(63, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<MudStack>(64);
            row.AddComponentParameter(65, "Spacing", 0);
            row.AddAttribute(66, "ChildContent", (RenderFragment)(details =>
            {
                details.OpenComponent<MudStack>(67);
                details.AddComponentParameter(68, "Row", true);
                details.AddComponentParameter(69, "AlignItems", (AlignItems?)AlignItems.Center);
                details.AddComponentParameter(70, "Spacing", 1);
                details.AddAttribute(71, "ChildContent", (RenderFragment)(line =>
                {
                    line.OpenComponent<MudIcon>(72);
                    line.AddComponentParameter(73, "Icon", Icons.Material.Filled.LocationOn);
                    line.AddComponentParameter(74, "Size", Size.Small);
                    line.AddComponentParameter(75, "Color", Color.Primary);
                    line.CloseComponent();

                    line.OpenComponent<MudText>(77);
                    line.AddComponentParameter(78, "Typo", Typo.subtitle2);
                    line.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, address.AddressLine1)));
                    line.CloseComponent();

                    if (address.IsDefaultDelivery)
                    {
                        line.OpenComponent<MudChip<string>>(81);
                        line.AddComponentParameter(82, "Size", (Size?)Size.Small);
                        line.AddComponentParameter(83, "Color", (Color?)Color.Primary);
                        line.AddComponentParameter(84, "Variant", (Variant?)Variant.Outlined);
                        line.AddAttribute(85, "ChildContent", (RenderFragment)(chip => chip.AddContent(86, "Default")));
                        line.CloseComponent();
                    }
                }));
                details.CloseComponent();

                if (!string.IsNullOrEmpty(address.AddressLine2))
                {
                    details.OpenComponent<MudText>(87);
                    details.AddComponentParameter(88, "Typo", Typo.body2);
                    details.AddComponentParameter(89, "Color", Color.Secondary);
                    details.AddAttribute(90, "ChildContent", (RenderFragment)(text => text.AddContent(91, address.AddressLine2)));
                    details.CloseComponent();
                }

                details.OpenComponent<MudText>(92);
                details.AddComponentParameter(93, "Typo", Typo.body2);
                details.AddComponentParameter(94, "Color", Color.Secondary);
                // Prefers AreaName and falls back to City when it is null, so an address with no
                // area still shows a locality.
                details.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, address.AreaName ?? address.City)));
                details.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudRadio<Guid>>(98);
            row.AddComponentParameter(99, "Value", address.Id);
            row.AddComponentParameter(100, "Color", Color.Primary);
            row.AddComponentParameter(101, "Dense", true);
            // Checked is computed from the page's selection on each render, which is what moves
            // the mark when another card is clicked.
            row.AddComponentParameter(102, "Checked", selectedAddressId == address.Id);
            row.CloseComponent();
        }));
        card.CloseComponent();
    }

    /// <summary>
    /// Each field writes straight back into newAddress through its ValueChanged callback, so the
    /// save handler reads the model instead of the controls.
    /// </summary>
    private void RenderNewAddressForm(RenderTreeBuilder form)
    {
        form.OpenComponent<MudText>(118);
        form.AddComponentParameter(119, "Typo", Typo.subtitle1);
        form.AddComponentParameter(120, "Class", "mb-3");
        form.AddAttribute(121, "ChildContent", (RenderFragment)(title => title.AddContent(122, "New Delivery Address")));
        form.CloseComponent();

        form.OpenComponent<MudTextField<string>>(124);
        form.AddComponentParameter(125, "Label", "Building / Street");
        form.AddComponentParameter(126, "Variant", Variant.Outlined);
        form.AddComponentParameter(127, "Margin", Margin.Dense);
        form.AddComponentParameter(128, "Required", true);
        form.AddComponentParameter(129, "Class", "mb-2");
        form.AddComponentParameter(130, "Value", newAddress.AddressLine1);
        form.AddComponentParameter(131, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => newAddress.AddressLine1 = value));
        form.CloseComponent();

        form.OpenComponent<MudTextField<string>>(133);
        form.AddComponentParameter(134, "Label", "Apartment / Floor (optional)");
        form.AddComponentParameter(135, "Variant", Variant.Outlined);
        form.AddComponentParameter(136, "Margin", Margin.Dense);
        form.AddComponentParameter(137, "Class", "mb-2");
        form.AddComponentParameter(138, "Value", newAddress.AddressLine2);
        form.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => newAddress.AddressLine2 = value));
        form.CloseComponent();

        form.OpenComponent<MudSelect<string>>(141);
        form.AddComponentParameter(142, "Label", "Governorate");
        form.AddComponentParameter(143, "Variant", Variant.Outlined);
        form.AddComponentParameter(144, "Margin", Margin.Dense);
        form.AddComponentParameter(145, "Value", newAddress.Governorate);
        form.AddComponentParameter(146, "Class", "mb-2");
        // A governorate change goes through OnGovernorateChanged rather than a plain assignment,
        // so the area fields and the area list are reset as well.
        form.AddComponentParameter(147, "ValueChanged", EventCallback.Factory.Create<string>(this, OnGovernorateChanged));
        form.AddAttribute(148, "ChildContent", (RenderFragment)(items =>
        {
            items.OpenComponent<MudSelectItem<string>>(149);
            // The "" placeholder matches the model's empty default, so a new form shows "Select
            // Governorate" and the area dropdown stays disabled.
            items.AddComponentParameter(150, "Value", "");
            items.AddAttribute(151, "ChildContent", (RenderFragment)(text => text.AddContent(152, "Select Governorate")));
            items.CloseComponent();
            foreach (var gov in governorateAreas)
            {
                items.OpenComponent<MudSelectItem<string>>(153);
                items.AddComponentParameter(154, "Value", gov.Governorate);
                items.AddAttribute(155, "ChildContent", (RenderFragment)(text => text.AddContent(156, gov.Governorate)));
                items.CloseComponent();
            }
        }));
        form.CloseComponent();

        form.OpenComponent<MudSelect<string>>(158);
        form.AddComponentParameter(159, "Label", "Area *");
        form.AddComponentParameter(160, "Variant", Variant.Outlined);
        form.AddComponentParameter(161, "Margin", Margin.Dense);
        form.AddComponentParameter(162, "Value", newAddress.AreaName);
        form.AddComponentParameter(163, "Class", "mb-2");
        // Disabled while the governorate is empty, which keeps the area choice tied to a filtered
        // list.
        form.AddComponentParameter(164, "Disabled", string.IsNullOrEmpty(newAddress.Governorate));
        // An area choice also looks up AreaId, which the create request sends with the name.
        form.AddComponentParameter(165, "ValueChanged", EventCallback.Factory.Create<string>(this, OnAreaChanged));
        form.AddAttribute(166, "ChildContent", (RenderFragment)(items =>
        {
            items.OpenComponent<MudSelectItem<string>>(167);
            items.AddComponentParameter(168, "Value", "");
            items.AddAttribute(169, "ChildContent", (RenderFragment)(text => text.AddContent(170, "Select Area")));
            items.CloseComponent();
            foreach (var area in filteredAreas)
            {
                items.OpenComponent<MudSelectItem<string>>(171);
                items.AddComponentParameter(172, "Value", area.Name);
                items.AddAttribute(173, "ChildContent", (RenderFragment)(text => text.AddContent(174, area.Name)));
                items.CloseComponent();
            }
        }));
        form.CloseComponent();

        form.OpenComponent<MudCheckBox<bool>>(176);
        form.AddComponentParameter(177, "Label", "Set as default delivery address");
        form.AddComponentParameter(178, "Dense", true);
        form.AddComponentParameter(179, "Class", "mb-2");
        form.AddComponentParameter(180, "Value", newAddress.IsDefaultDelivery);
        form.AddComponentParameter(181, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => newAddress.IsDefaultDelivery = value));
        form.CloseComponent();

        // Holds both the local validation messages and the server's error, and is cleared when the
        // form opens or a save starts.
        if (!string.IsNullOrEmpty(addAddressError))
        {
            form.OpenComponent<MudAlert>(182);
            form.AddComponentParameter(183, "Severity", Severity.Error);
            form.AddComponentParameter(184, "Dense", true);
            form.AddComponentParameter(185, "Class", "mb-2");
            form.AddAttribute(186, "ChildContent", (RenderFragment)(alert => alert.AddContent(187, addAddressError)));
            form.CloseComponent();
        }

        form.OpenComponent<MudButton>(188);
        form.AddComponentParameter(189, "Variant", Variant.Filled);
        form.AddComponentParameter(190, "Color", Color.Primary);
        form.AddComponentParameter(191, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewAddress));
        // Disabled during a save so a second click cannot send a duplicate create request.
        form.AddComponentParameter(192, "Disabled", isAddingAddress);
        form.AddComponentParameter(193, "FullWidth", true);
        form.AddAttribute(194, "ChildContent", (RenderFragment)(content =>
        {
            if (isAddingAddress)
            {
                content.OpenComponent<MudProgressCircular>(195);
                content.AddComponentParameter(196, "Size", Size.Small);
                content.AddComponentParameter(197, "Indeterminate", true);
                content.AddComponentParameter(198, "Class", "mr-2");
                content.CloseComponent();
            }
            content.AddContent(199, "Save & Select This Address");
        }));
        form.CloseComponent();
    }

    // Input model for the new address form
    private class NewAddressInput
    {
        /// <summary>
        /// Empty-string defaults let the whitespace checks and the "" placeholder items work
        /// without null handling; AddressLine2 stays nullable because it is optional, and AreaId
        /// stays null until a known area is picked.
        /// </summary>
        public string AddressLine1 { get; set; } = "";
        public string? AddressLine2 { get; set; }
        public string Governorate { get; set; } = "";
        public string AreaName { get; set; } = "";
        public Guid? AreaId { get; set; }
        public bool IsDefaultDelivery { get; set; } = false;
    }
}
