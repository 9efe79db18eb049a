/*
 * Shows a MudDialog that lists available delivery drivers for one order and reports the chosen
 * driver to the parent. When the dialog becomes visible with an empty list, OnParametersSetAsync
 * fetches drivers through IDeliveryDriverClient. The body then renders one of four states:
 * loading, error with Retry, no drivers, or the list of selectable cards. Clicking a card stores
 * it in selectedDriver; Assign Driver then enters the dispatching state and raises
 * OnDriverSelected with a DriverSelectionResult. The component does not clear that state by
 * itself, so the parent ends it through the public SetError, SetDispatching or Close, and Cancel
 * and Close empty the list so the next opening loads it again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Delivery;
using MudBlazor;

namespace WelbeRa.App.Shared.Components;

public class DriverSelectionDialog : ComponentBase
{
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    /// <summary>
    /// Used only in the prompt text above the cards; OrderId, not this, is what goes into
    /// DriverSelectionResult.
    /// </summary>
    [Parameter] public string OrderNumber { get; set; }
    [Parameter] public Guid OrderId { get; set; }

    [Parameter] public EventCallback<DriverSelectionResult> OnDriverSelected { get; set; }

    [Inject] private IDeliveryDriverClient DeliveryDriverClient { get; set; } = default!;

    /// <summary>
    /// An empty list doubles as the "needs loading" signal: OnParametersSetAsync fetches only while
    /// it is empty, and ResetForm clears it. A successful load that returns no drivers also leaves
    /// it empty, so each later parameter update while visible fetches again.
    /// </summary>
    private List<DeliveryDriverDto> availableDrivers = new();
    private DeliveryDriverDto? selectedDriver;
    /// <summary>
    /// Starts true, so content rendered before any fetch shows the spinner rather than the
    /// empty-list warning.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Set by ConfirmDispatch and cleared only by SetError, SetDispatching(false) or ResetForm;
    /// while true, both action buttons are disabled.
    /// </summary>
    private bool isDispatching;
    /// <summary>
    /// Shared by load failures and by SetError from the parent; any non-empty value replaces the
    /// driver list with the alert and Retry button.
    /// </summary>
    private string? errorMessage;

    private DialogOptions dialogOptions = new()
    {
        CloseButton = true,
        MaxWidth = MaxWidth.Small,
        FullWidth = true,
        CloseOnEscapeKey = true
    };

    /// <summary>
    /// Carries the chosen driver back to the parent through OnDriverSelected; ConfirmDispatch fills
    /// it from OrderId and the selected driver.
    /// </summary>
    public class DriverSelectionResult
    {
        public Guid OrderId { get; set; }
        public Guid DriverId { get; set; }
        public string DriverName { get; set; }
        public string? DriverPhone { get; set; }
    }

    /// <summary>
    /// Inline SVG markup passed to MudIcon's Icon parameter, as are the two constants below.
    /// </summary>
    private const string DeliveryIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M19,7c0-1.1-0.9-2-2-2h-3v2h3v2.65L13.52,14H10V9H6c-2.21,0-4,1.79-4,4v3h2c0,1.66,1.34,3,3,3s3-1.34,3-3h4.48L19,10.35V7 z M7,17c-0.55,0-1-0.45-1-1h2C8,16.55,7.55,17,7,17z\"/><rect height=\"2\" width=\"5\" x=\"5\" y=\"6\"/><path d=\"M19,13c-1.66,0-3,1.34-3,3s1.34,3,3,3s3-1.34,3-3S20.66,13,19,13z M19,17c-0.55,0-1-0.45-1-1s0.45-1,1-1s1,0.45,1,1 S19.55,17,19,17z\"/></g></g>";
    private const string CheckCircleIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    private const string SendIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>";

    /// <summary>
    /// Rules for the driver-card, selected and selected-check classes that BuildDialogContent and
    /// BuildDriverCard put on the cards; BuildRenderTree emits them as raw markup after the dialog.
    /// </summary>
    private const string DialogStyles = "<style>\r\n    .driver-card {\r\n        cursor: pointer;\r\n        transition: all 0.2s ease;\r\n        position: relative;\r\n        border: 2px solid transparent;\r\n    }\r\n\r\n    .driver-card:hover {\r\n        background-color: rgba(var(--mud-palette-primary-rgb), 0.04);\r\n    }\r\n\r\n    .driver-card.selected {\r\n        border-color: var(--mud-palette-primary);\r\n        background-color: rgba(var(--mud-palette-primary-rgb), 0.08);\r\n    }\r\n\r\n    .selected-check {\r\n        position: absolute;\r\n        top: 8px;\r\n        right: 8px;\r\n    }\r\n</style>";

    /// <summary>
    /// Builds the markup by hand with RenderTreeBuilder. Blazor diffs renders by these sequence
    /// numbers, so each call site keeps a fixed number, and loops reuse the same numbers for every
    /// item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Options", dialogOptions);
        // Visible reads the local IsVisible, which Cancel, Close and the dismiss handler also set,
        // so the dialog can hide on the next render before the parent's binding catches up.
        builder.AddComponentParameter(2, "Visible", IsVisible);
        // The close button or Escape dismisses the dialog here. The parent is told, so its next
        // Assign Driver opens it again, but the form is not reset.
        builder.AddComponentParameter(3, "VisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { IsVisible = value; return IsVisibleChanged.InvokeAsync(value); }));
        builder.AddAttribute(4, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudStack>(5);
            title.AddComponentParameter(6, "Row", true);
            title.AddComponentParameter(7, "AlignItems", (AlignItems?)AlignItems.Center);
            title.AddComponentParameter(8, "Spacing", 2);
            title.AddAttribute(9, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(10);
                stack.AddComponentParameter(11, "Icon", DeliveryIcon);
                stack.AddComponentParameter(12, "Color", Color.Primary);
                stack.CloseComponent();

                stack.OpenComponent<MudText>(14);
                stack.AddComponentParameter(15, "Typo", Typo.h6);
                stack.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(17, "Select Driver for Dispatch")));
                stack.CloseComponent();
            }));
            title.CloseComponent();
        }));
        // Content and actions are method groups, so they read the current fields on every render.
        builder.AddAttribute(18, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.AddAttribute(124, "DialogActions", (RenderFragment)BuildDialogActions);
        builder.CloseComponent();

        builder.AddMarkupContent(150, DialogStyles);
    }

    /// <summary>
    /// Picks exactly one state in priority order: loading, then error, then empty list, then the
    /// cards. Because an error wins over the list, a SetError after a failed dispatch hides the
    /// cards until Retry reloads them, and that reload also drops the selection.
    /// </summary>
    private void BuildDialogContent(RenderTreeBuilder content)
    {
        if (isLoading)
        {
            content.OpenComponent<MudStack>(19);
            content.AddComponentParameter(20, "AlignItems", (AlignItems?)AlignItems.Center);
            content.AddComponentParameter(21, "Justify", (Justify?)Justify.Center);
            content.AddComponentParameter(22, "Class", "py-8");
            content.AddAttribute(23, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudProgressCircular>(24);
                stack.AddComponentParameter(25, "Indeterminate", true);
                stack.AddComponentParameter(26, "Color", Color.Primary);
                stack.CloseComponent();

                stack.OpenComponent<MudText>(28);
                stack.AddComponentParameter(29, "Color", Color.Secondary);
                stack.AddAttribute(30, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(31, "Loading available drivers...")));
                stack.CloseComponent();
            }));
            content.CloseComponent();
            return;
        }

        if (!string.IsNullOrEmpty(errorMessage))
        {
            content.OpenComponent<MudAlert>(32);
            content.AddComponentParameter(33, "Severity", Severity.Error);
            content.AddComponentParameter(34, "Dense", true);
            content.AddComponentParameter(35, "Class", "mb-3");
            content.AddAttribute(36, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(37, errorMessage)));
            content.CloseComponent();

            content.OpenComponent<MudButton>(39);
            content.AddComponentParameter(40, "Variant", Variant.Outlined);
            content.AddComponentParameter(41, "Color", Color.Primary);
            // Retry calls LoadDrivers directly. When this EventCallback completes, Blazor renders
            // again, which shows the outcome that LoadDrivers leaves without a final
            // StateHasChanged.
            content.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadDrivers));
            content.AddComponentParameter(43, "FullWidth", true);
            content.AddAttribute(44, "ChildContent", (RenderFragment)(button =>
                button.AddContent(45, "Retry")));
            content.CloseComponent();
            return;
        }

        if (availableDrivers.Count == 0)
        {
            content.OpenComponent<MudAlert>(46);
            content.AddComponentParameter(47, "Severity", Severity.Warning);
            content.AddComponentParameter(48, "Dense", true);
            content.AddAttribute(49, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(50, "No drivers are currently available. Please try again later or add new drivers.")));
            content.CloseComponent();
            return;
        }

        content.OpenComponent<MudText>(51);
        content.AddComponentParameter(52, "Typo", Typo.body2);
        content.AddComponentParameter(53, "Color", Color.Secondary);
        content.AddComponentParameter(54, "Class", "mb-3");
        content.AddAttribute(55, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(56, "Select a driver to dispatch Order #");
            text.AddContent(57, OrderNumber);
        }));
        content.CloseComponent();

        content.OpenComponent<MudStack>(58);
        content.AddComponentParameter(59, "Spacing", 2);
        content.AddAttribute(60, "ChildContent", (RenderFragment)(list =>
        {
            // Each card compares its Id with selectedDriver to choose elevation 3 and the selected
            // class. With nothing selected, the null-conditional gives null and no card matches.
            foreach (var driver in availableDrivers)
            {
                list.OpenComponent<MudPaper>(61);
                list.AddComponentParameter(62, "Elevation", selectedDriver?.Id == driver.Id ? 3 : 1);
                list.AddComponentParameter(63, "Class", "driver-card pa-3 " + (selectedDriver?.Id == driver.Id ? "selected" : ""));
                // The lambda captures this iteration's driver, so each card selects its own entry.
                // The EventCallback's re-render then moves the highlight.
                list.AddComponentParameter(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDriver(driver)));
                list.AddAttribute(65, "ChildContent", (RenderFragment)(card => BuildDriverCard(card, driver)));
                list.CloseComponent();
            }
        }));
        content.CloseComponent();
    }

    /// <summary>
    /// Puts the avatar with initials, the name and the phone on the left, and optional badges on
    /// the right. The check icon is added after the row only for the selected driver and is
    /// positioned by the selected-check class.
    /// </summary>
    private void BuildDriverCard(RenderTreeBuilder card, DeliveryDriverDto driver)
    {
        card.OpenComponent<MudStack>(66);
        card.AddComponentParameter(67, "Row", true);
        card.AddComponentParameter(68, "AlignItems", (AlignItems?)AlignItems.Center);
        card.AddComponentParameter(69, "Justify", (Justify?)Justify.SpaceBetween);
        card.AddAttribute(70, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<MudStack>(71);
            row.AddComponentParameter(72, "Row", true);
            row.AddComponentParameter(73, "AlignItems", (AlignItems?)AlignItems.Center);
            row.AddComponentParameter(74, "Spacing", 3);
            row.AddAttribute(75, "ChildContent", (RenderFragment)(info =>
            {
                info.OpenComponent<MudAvatar>(76);
                info.AddComponentParameter(77, "Color", selectedDriver?.Id == driver.Id ? Color.Primary : Color.Default);
                info.AddComponentParameter(78, "Size", Size.Medium);
                info.AddAttribute(79, "ChildContent", (RenderFragment)(avatar =>
                    avatar.AddContent(80, GetInitials(driver.FullName))));
                info.CloseComponent();

                info.OpenComponent<MudStack>(82);
                info.AddComponentParameter(83, "Spacing", 0);
                info.AddAttribute(84, "ChildContent", (RenderFragment)(details =>
                {
                    details.OpenComponent<MudText>(85);
                    details.AddComponentParameter(86, "Typo", Typo.subtitle1);
                    details.AddComponentParameter(87, "Class", "font-weight-bold");
                    details.AddAttribute(88, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(89, driver.FullName)));
                    details.CloseComponent();

                    details.OpenComponent<MudText>(91);
                    details.AddComponentParameter(92, "Typo", Typo.body2);
                    details.AddComponentParameter(93, "Color", Color.Secondary);
                    details.AddAttribute(94, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(95, driver.PhoneNumber)));
                    details.CloseComponent();
                }));
                info.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudStack>(97);
            row.AddComponentParameter(98, "AlignItems", (AlignItems?)AlignItems.End);
            row.AddComponentParameter(99, "Spacing", 1);
            row.AddAttribute(100, "ChildContent", (RenderFragment)(badges =>
            {
                // Shown only for a positive count; 3 or more switches from Info to Warning. For
                // example, 1 gives an Info chip reading "1 order", and 4 gives a Warning chip
                // reading "4 orders".
                if (driver.CurrentAssignmentCount > 0)
                {
                    badges.OpenComponent<MudChip<string>>(101);
                    badges.AddComponentParameter(102, "Size", (Size?)Size.Small);
                    badges.AddComponentParameter(103, "Variant", (Variant?)Variant.Filled);
                    badges.AddComponentParameter(104, "Color", (Color?)(driver.CurrentAssignmentCount >= 3 ? Color.Warning : Color.Info));
                    badges.AddAttribute(105, "ChildContent", (RenderFragment)(chip =>
                    {
                        chip.AddContent(106, driver.CurrentAssignmentCount);
                        chip.AddContent(107, " order");
                        chip.AddContent(108, driver.CurrentAssignmentCount > 1 ? "s" : "");
                    }));
                    badges.CloseComponent();
                }

                // Vehicle type and plate are each skipped when null or empty, so a card may show
                // no badges at all.
                if (!string.IsNullOrEmpty(driver.VehicleType))
                {
                    badges.OpenComponent<MudChip<string>>(109);
                    badges.AddComponentParameter(110, "Size", (Size?)Size.Small);
                    badges.AddComponentParameter(111, "Variant", (Variant?)Variant.Text);
                    badges.AddComponentParameter(112, "Color", (Color?)Color.Secondary);
                    badges.AddAttribute(113, "ChildContent", (RenderFragment)(chip =>
                        chip.AddContent(114, driver.VehicleType)));
                    badges.CloseComponent();
                }

                if (!string.IsNullOrEmpty(driver.VehiclePlateNumber))
                {
                    badges.OpenComponent<MudText>(115);
                    badges.AddComponentParameter(116, "Typo", Typo.caption);
                    badges.AddComponentParameter(117, "Color", Color.Secondary);
                    badges.AddAttribute(118, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(119, driver.VehiclePlateNumber)));
                    badges.CloseComponent();
                }
            }));
            row.CloseComponent();
        }));
        card.CloseComponent();

        if (selectedDriver?.Id == driver.Id)
        {
            card.OpenComponent<MudIcon>(120);
            card.AddComponentParameter(121, "Icon", CheckCircleIcon);
            card.AddComponentParameter(122, "Color", Color.Success);
            card.AddComponentParameter(123, "Class", "selected-check");
            card.CloseComponent();
        }
    }

    private void BuildDialogActions(RenderTreeBuilder actions)
    {
        actions.OpenComponent<MudButton>(125);
        actions.AddComponentParameter(126, "Variant", Variant.Text);
        actions.AddComponentParameter(127, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        // While dispatching, Cancel is disabled, so only the parent's SetError, SetDispatching or
        // Close can end that state.
        actions.AddComponentParameter(128, "Disabled", isDispatching);
        actions.AddAttribute(129, "ChildContent", (RenderFragment)(button =>
            button.AddContent(130, "Cancel")));
        actions.CloseComponent();

        actions.OpenComponent<MudButton>(132);
        actions.AddComponentParameter(133, "Variant", Variant.Filled);
        actions.AddComponentParameter(134, "Color", Color.Primary);
        actions.AddComponentParameter(135, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmDispatch));
        // Enabled only with a driver selected and no dispatch running, the same condition
        // ConfirmDispatch checks before doing anything.
        actions.AddComponentParameter(136, "Disabled", selectedDriver == null || isDispatching);
        actions.AddAttribute(137, "ChildContent", (RenderFragment)(button =>
        {
            // While dispatching, the icon and label are swapped for a small spinner and
            // "Dispatching...".
            if (isDispatching)
            {
                button.OpenComponent<MudProgressCircular>(138);
                button.AddComponentParameter(139, "Size", Size.Small);
                button.AddComponentParameter(140, "Indeterminate", true);
                button.AddComponentParameter(141, "Class", "mr-2");
                button.CloseComponent();
                button.AddMarkupContent(143, "<span>Dispatching...</span>");
                return;
            }

            button.OpenComponent<MudIcon>(144);
            button.AddComponentParameter(145, "Icon", SendIcon);
            button.AddComponentParameter(146, "Class", "mr-1");
            button.CloseComponent();
            button.AddMarkupContent(148, "<span>Assign Driver</span>");
        }));
        actions.CloseComponent();
    }

    /// <summary>
    /// Runs on every parameter update but fetches only when the dialog is visible and the list is
    /// empty, so parent re-renders while the dialog is open don't refetch a loaded list.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (IsVisible && availableDrivers.Count == 0)
        {
            await LoadDrivers();
        }
    }

    /// <summary>
    /// Clears the error and selection and renders the spinner before awaiting the client, so a
    /// retry keeps no selection from the old list. Success with data replaces the list; a failed
    /// result shows its first error or a default text, and an exception shows its message.
    /// </summary>
    private async Task LoadDrivers()
    {
        isLoading = true;
        errorMessage = null;
        selectedDriver = null;
        StateHasChanged();

        try
        {
            var result = await DeliveryDriverClient.GetAvailableAsync();
            if (result.IsSuccess && result.Data != null)
            {
                availableDrivers = result.Data;
            }
            else
            {
                // Errors may be null or empty; in both cases the fixed fallback text is used.
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load drivers";
            }
        }
        catch (Exception ex)
        {
            errorMessage = $"Failed to load drivers: {ex.Message}";
        }

        // No StateHasChanged here; the render that follows OnParametersSetAsync or the Retry
        // callback shows the final state.
        isLoading = false;
    }

    private void SelectDriver(DeliveryDriverDto driver)
    {
        // Only stores the choice. The click's EventCallback triggers the re-render that highlights
        // the card and enables Assign Driver.
        selectedDriver = driver;
    }

    /// <summary>
    /// Returns "?" for null or blank input, otherwise the uppercased first letters of the first two
    /// space-separated words. For example, "ana maria lopez" gives "AM".
    /// </summary>
    private string GetInitials(string fullName)
    {
        if (string.IsNullOrWhiteSpace(fullName))
            return "?";

        var parts = fullName.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 2)
        {
            return $"{parts[0][0]}{parts[1][0]}".ToUpper();
        }
        // Single word: "sam" gives "S". A name that is not entirely whitespace always leaves at
        // least one part after splitting on spaces.
        return parts[0][0].ToString().ToUpper();
    }

    /// <summary>
    /// Resets the form, including the driver list, and tells the parent through IsVisibleChanged,
    /// so the next opening loads drivers again.
    /// </summary>
    private async Task Cancel()
    {
        ResetForm();
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
    }

    /// <summary>
    /// Renders first so the button shows "Dispatching..." while the parent's handler is awaited. It
    /// then raises OnDriverSelected with values copied from the selected driver and leaves
    /// isDispatching set.
    /// </summary>
    private async Task ConfirmDispatch()
    {
        if (selectedDriver == null)
            return;

        isDispatching = true;
        errorMessage = null;
        StateHasChanged();

        var result = new DriverSelectionResult
        {
            OrderId = OrderId,
            DriverId = selectedDriver.Id,
            DriverName = selectedDriver.FullName,
            DriverPhone = selectedDriver.PhoneNumber
        };

        await OnDriverSelected.InvokeAsync(result);
    }

    /// <summary>
    /// Lets the parent report a failed dispatch: it shows the message and re-enables the buttons.
    /// Because errors take priority in BuildDialogContent, the cards stay hidden until Retry.
    /// </summary>
    public void SetError(string message)
    {
        errorMessage = message;
        isDispatching = false;
        StateHasChanged();
    }

    /// <summary>
    /// Lets the parent start or end the dispatching state, for example SetDispatching(false) to
    /// restore the buttons without showing an error.
    /// </summary>
    public void SetDispatching(bool dispatching)
    {
        isDispatching = dispatching;
        StateHasChanged();
    }

    /// <summary>
    /// Resets the form and hides the dialog locally. Unlike Cancel, it raises no IsVisibleChanged
    /// and calls no StateHasChanged, so the change shows on the next render.
    /// </summary>
    public void Close()
    {
        ResetForm();
        IsVisible = false;
    }

    /// <summary>
    /// Clearing availableDrivers makes OnParametersSetAsync fetch again on the next opening.
    /// isLoading is left unchanged, and that fetch sets it.
    /// </summary>
    private void ResetForm()
    {
        selectedDriver = null;
        errorMessage = null;
        isDispatching = false;
        availableDrivers.Clear();
    }
}
