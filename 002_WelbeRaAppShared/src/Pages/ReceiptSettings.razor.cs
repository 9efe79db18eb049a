/*
 * Blazor page at /settings/receipt that loads one receipt-settings record, lets the user edit it
 * in a form built by hand in BuildRenderTree, and sends it back. On init, LoadSettings calls
 * IReceiptSettingsClient.GetAsync and fills either settings or errorMessage. BuildRenderTree then
 * picks one of three views from that shared state: a spinner while isLoading, the edit form when
 * settings is set, or a failure panel. Form inputs write straight into the settings object through
 * ValueChanged callbacks. SaveSettings copies that object into an UpdateReceiptSettingsRequest,
 * calls UpdateAsync and reports the outcome through a snackbar and the error alert.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Printing;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(Components.MainLayout))]
[Microsoft.AspNetCore.Components.Route("/settings/receipt")]
public class ReceiptSettings : ComponentBase
{
    // Dependency Injection properties
    [Inject]
    private IReceiptSettingsClient ReceiptSettingsClient { get; set; } = default!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;
    [Inject]
    private NavigationManager Navigation { get; set; } = default!;

    // State fields
    private ReceiptSettingsDto? settings;
    /// <summary>
    /// Starts true, so the first render, which happens before OnInitializedAsync finishes, shows
    /// the spinner and not the failure panel.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// True only while UpdateAsync is pending. It disables the save button and shows a spinner
    /// inside it.
    /// </summary>
    private bool isSaving;
    /// <summary>
    /// Kept in step with MudForm through IsValid/IsValidChanged. SaveSettings does not read it.
    /// </summary>
    private bool isFormValid;
    /// <summary>
    /// Filled by a failed load or a failed save. Any non-empty value shows the red alert above the
    /// rest of the page.
    /// </summary>
    private string? errorMessage;
    /// <summary>
    /// Filled by the component reference capture on the MudForm each time the form renders.
    /// </summary>
    private MudForm? form;

    #region Rendering

    /// <summary>
    /// Blazor matches frames between renders by their sequence numbers, so every number here is a
    /// fixed literal tied to one spot in the code.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderPageHeader(builder);

        // The alert renders above whichever view follows. After a failed save it sits above the
        // form. After a failed load it sits above the failure panel. Its Retry button calls
        // LoadSettings.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Error);
            builder.AddComponentParameter(2, "Class", "mb-3");
            builder.AddComponentParameter(3, "Dense", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(0, errorMessage);
                alert.OpenComponent<MudButton>(1);
                alert.AddComponentParameter(2, "Variant", Variant.Text);
                alert.AddComponentParameter(3, "Color", Color.Error);
                alert.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadSettings));
                alert.AddComponentParameter(5, "Class", "ml-2");
                alert.AddComponentParameter(6, "Size", Size.Small);
                alert.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Retry")));
                alert.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // Returning early keeps the form and the failure panel out while a load runs. LoadSettings
        // clears errorMessage before it sets loading, so the alert is not shown with the spinner.
        if (isLoading)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex justify-center align-center");
            builder.AddAttribute(12, "style", "height: 200px;");
            builder.OpenComponent<MudProgressCircular>(13);
            builder.AddComponentParameter(14, "Color", Color.Primary);
            builder.AddComponentParameter(15, "Indeterminate", true);
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        // The form renders only with a non-null settings. The helpers it calls can therefore use
        // settings! safely.
        if (settings != null)
        {
            builder.OpenComponent<MudForm>(20);
            builder.AddComponentParameter(21, "IsValid", isFormValid);
            // Creating the callback with this as receiver makes the page re-render after MudForm
            // reports a change in validity.
            builder.AddComponentParameter(22, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => isFormValid = value));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)RenderSettingsForm);
            builder.AddComponentReferenceCapture(24, reference => form = (MudForm)reference);
            builder.CloseComponent();
            return;
        }

        // Reached only when not loading and settings is null, which happens after GetAsync reports
        // failure.
        RenderLoadFailure(builder);
    }

    private void RenderPageHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(3, "Class", "mb-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIconButton>(0);
            header.AddComponentParameter(1, "Icon", Icons.Material.Filled.ArrowBack);
            // Both the back arrow and the Cancel button go to GoBack. Neither one saves.
            header.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            header.CloseComponent();

            header.OpenElement(3, "div");
            header.OpenComponent<MudText>(4);
            header.AddComponentParameter(5, "Typo", Typo.h5);
            header.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Receipt Settings")));
            header.CloseComponent();
            header.OpenComponent<MudText>(7);
            header.AddComponentParameter(8, "Typo", Typo.body2);
            header.AddComponentParameter(9, "Color", Color.Secondary);
            header.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Customize receipt format and content")));
            header.CloseComponent();
            header.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Passed as MudForm's ChildContent. Each input's setter writes into the same settings
    /// instance, so edits live only in memory until SaveSettings sends them.
    /// </summary>
    private void RenderSettingsForm(RenderTreeBuilder builder)
    {
        // Each section is given its own region number (0 to 3), so the sequence numbers inside
        // each lambda can restart at 0 without clashing.
        RenderSection(builder, 0, "Receipt Header", section =>
        {
            // The lambda captures the field, not a copy. If settings is replaced after a reload,
            // later edits go to the new object.
            AddTextField(section, 0, "Header Line 1", "e.g., Restaurant Name", "mb-3", settings!.HeaderLine1, value => settings!.HeaderLine1 = value);
            AddTextField(section, 1, "Header Line 2", "e.g., Address", "mb-3", settings!.HeaderLine2, value => settings!.HeaderLine2 = value);
            AddTextField(section, 2, "Header Line 3", "e.g., Phone Number", "mb-3", settings!.HeaderLine3, value => settings!.HeaderLine3 = value);
            // This field passes null as the CSS class, so AddTextField leaves out the bottom
            // margin for the last field of the section.
            AddTextField(section, 3, "Logo URL (optional)", "https://...", null, settings!.LogoUrl, value => settings!.LogoUrl = value);
        });

        RenderSection(builder, 1, "Display Options", section =>
        {
            // Each switch sits in an xs=6 MudItem, so the ten switches lay out two per row in five
            // rows.
            section.OpenComponent<MudGrid>(0);
            section.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                AddSwitch(grid, 0, "Order Number", settings!.ShowOrderNumber, value => settings!.ShowOrderNumber = value);
                AddSwitch(grid, 1, "Date & Time", settings!.ShowDateTime, value => settings!.ShowDateTime = value);
                AddSwitch(grid, 2, "Order Type", settings!.ShowOrderType, value => settings!.ShowOrderType = value);
                AddSwitch(grid, 3, "Table Name", settings!.ShowTableName, value => settings!.ShowTableName = value);
                AddSwitch(grid, 4, "Cashier Name", settings!.ShowCashierName, value => settings!.ShowCashierName = value);
                AddSwitch(grid, 5, "Customer Name", settings!.ShowCustomerName, value => settings!.ShowCustomerName = value);
                AddSwitch(grid, 6, "Item Modifiers", settings!.ShowItemModifiers, value => settings!.ShowItemModifiers = value);
                AddSwitch(grid, 7, "Special Instructions", settings!.ShowSpecialInstructions, value => settings!.ShowSpecialInstructions = value);
                AddSwitch(grid, 8, "Tax Breakdown", settings!.ShowTaxBreakdown, value => settings!.ShowTaxBreakdown = value);
                AddSwitch(grid, 9, "Payment Details", settings!.ShowPaymentDetails, value => settings!.ShowPaymentDetails = value);
            }));
            section.CloseComponent();
        });

        RenderSection(builder, 2, "Receipt Footer", section =>
        {
            AddTextField(section, 0, "Footer Line 1", "e.g., Thank you for dining with us!", "mb-3", settings!.FooterLine1, value => settings!.FooterLine1 = value);
            AddTextField(section, 1, "Footer Line 2", "e.g., Visit us at www.example.com", "mb-3", settings!.FooterLine2, value => settings!.FooterLine2 = value);
            AddTextField(section, 2, "Footer Line 3", "e.g., Follow us on social media", null, settings!.FooterLine3, value => settings!.FooterLine3 = value);
        });

        RenderSection(builder, 3, "Paper Settings", section =>
        {
            // The select offers only the values 58 and 80. The defaults in LoadSettings choose 80.
            section.OpenComponent<MudSelect<int>>(0);
            section.AddComponentParameter(1, "Label", "Paper Width");
            section.AddComponentParameter(2, "Variant", Variant.Outlined);
            section.AddComponentParameter(3, "Class", "mb-3");
            section.AddComponentParameter(4, "Value", settings!.DefaultPaperWidth);
            section.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<int>(this, value => settings!.DefaultPaperWidth = value));
            section.AddAttribute(6, "ChildContent", (RenderFragment)(select =>
            {
                select.OpenComponent<MudSelectItem<int>>(0);
                select.AddComponentParameter(1, "Value", 58);
                select.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "58mm (Small)")));
                select.CloseComponent();
                select.OpenComponent<MudSelectItem<int>>(3);
                select.AddComponentParameter(4, "Value", 80);
                select.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "80mm (Standard)")));
                select.CloseComponent();
            }));
            section.CloseComponent();

            // Slider range is 0 to 10 in steps of 1. The default from LoadSettings is 3.
            section.OpenComponent<MudSlider<int>>(7);
            section.AddComponentParameter(8, "Min", 0);
            section.AddComponentParameter(9, "Max", 10);
            section.AddComponentParameter(10, "Step", 1);
            section.AddComponentParameter(11, "Color", Color.Primary);
            section.AddComponentParameter(12, "Value", settings!.FeedLinesBeforeCut);
            section.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<int>(this, value => settings!.FeedLinesBeforeCut = value));
            // The label reads FeedLinesBeforeCut during render. After ValueChanged stores a new
            // value, the re-render triggered by the callback shows it: dragging to 5 shows "Feed
            // Lines Before Cut: 5".
            section.AddAttribute(14, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(0, "Feed Lines Before Cut: ");
                text.AddContent(1, settings!.FeedLinesBeforeCut);
            }));
            section.CloseComponent();
        });

        // This action row uses sequence numbers 10 to 15, which sit above the region numbers 0 to
        // 3 used by the sections before it.
        builder.OpenComponent<MudStack>(10);
        builder.AddComponentParameter(11, "Row", true);
        builder.AddComponentParameter(12, "Justify", (Justify?)Justify.FlexEnd);
        builder.AddComponentParameter(13, "Spacing", 2);
        builder.AddComponentParameter(14, "Class", "mt-4");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Variant", Variant.Text);
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Cancel")));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(4);
            actions.AddComponentParameter(5, "Variant", Variant.Filled);
            actions.AddComponentParameter(6, "Color", Color.Primary);
            actions.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveSettings));
            // Disabling the button while a save is pending stops a second click from starting
            // another UpdateAsync.
            actions.AddComponentParameter(8, "Disabled", isSaving);
            actions.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
            {
                // The small spinner is added only during a save. The label text always follows it
                // at sequence 4.
                if (isSaving)
                {
                    content.OpenComponent<MudProgressCircular>(0);
                    content.AddComponentParameter(1, "Size", Size.Small);
                    content.AddComponentParameter(2, "Indeterminate", true);
                    content.AddComponentParameter(3, "Class", "mr-2");
                    content.CloseComponent();
                }
                content.AddContent(4, "Save Settings");
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shown after a failed load. Its Retry button runs LoadSettings again, which shows the spinner
    /// and then either the form or this panel.
    /// </summary>
    private void RenderLoadFailure(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "pa-6 text-center");
        builder.AddComponentParameter(3, "Style", "background: transparent;");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudIcon>(0);
            paper.AddComponentParameter(1, "Icon", Icons.Material.Filled.Receipt);
            paper.AddComponentParameter(2, "Size", Size.Large);
            paper.AddComponentParameter(3, "Color", Color.Secondary);
            paper.AddComponentParameter(4, "Style", "font-size: 4rem;");
            paper.CloseComponent();

            paper.OpenComponent<MudText>(5);
            paper.AddComponentParameter(6, "Typo", Typo.h6);
            paper.AddComponentParameter(7, "Class", "mt-3");
            paper.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Unable to load settings")));
            paper.CloseComponent();

            paper.OpenComponent<MudText>(9);
            paper.AddComponentParameter(10, "Typo", Typo.body2);
            paper.AddComponentParameter(11, "Color", Color.Secondary);
            paper.AddComponentParameter(12, "Class", "mb-4");
            paper.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Please try again later")));
            paper.CloseComponent();

            paper.OpenComponent<MudButton>(14);
            paper.AddComponentParameter(15, "Variant", Variant.Filled);
            paper.AddComponentParameter(16, "Color", Color.Primary);
            paper.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadSettings));
            paper.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(0);
                content.AddComponentParameter(1, "Icon", Icons.Material.Filled.Refresh);
                content.AddComponentParameter(2, "Class", "mr-2");
                content.CloseComponent();
                content.AddContent(3, "Retry");
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static because it uses no instance state. OpenRegion opens a new sequence-number scope,
    /// which lets each caller give one region index while the frames inside restart at 0.
    /// </summary>
    private static void RenderSection(RenderTreeBuilder builder, int region, string title, RenderFragment content)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 1);
        builder.AddComponentParameter(2, "Class", "pa-4 mb-3");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudText>(0);
            paper.AddComponentParameter(1, "Typo", Typo.subtitle1);
            paper.AddComponentParameter(2, "Class", "mb-3 font-weight-medium");
            paper.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
            paper.CloseComponent();
            // The caller's fragment renders inside the paper, right after the title text.
            paper.AddContent(4, content);
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shared builder for single-line text inputs. The region index keeps sequence numbers apart
    /// when several fields sit in one section.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int region, string label, string placeholder, string? cssClass, string? value, Action<string> setValue)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Placeholder", placeholder);
        // When cssClass is null, Class is left out entirely, so MudBlazor's default applies rather
        // than an empty value.
        if (cssClass != null)
        {
            builder.AddComponentParameter(4, "Class", cssClass);
        }
        builder.AddComponentParameter(5, "Value", value);
        // Binding through this as receiver makes the page re-render after each change, so the
        // settings object and the field stay in step.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds one labelled toggle. Value holds the current flag, and setValue writes the flag back
    /// into settings.
    /// </summary>
    private void AddSwitch(RenderTreeBuilder builder, int region, string label, bool value, Action<bool> setValue)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudSwitch<bool>>(0);
            item.AddComponentParameter(1, "Label", label);
            item.AddComponentParameter(2, "Color", Color.Primary);
            item.AddComponentParameter(3, "Value", value);
            item.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    #endregion

    #region Data Loading

    /// <summary>
    /// The page waits for the first load here. isLoading starts true, so the spinner covers the
    /// time before this finishes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await LoadSettings();
    }

    private async Task LoadSettings()
    {
        // Setting the flags and calling StateHasChanged before the await makes a retry from the
        // alert or the failure panel show the spinner and hide the old error at once.
        isLoading = true;
        errorMessage = null;
        StateHasChanged();

        var result = await ReceiptSettingsClient.GetAsync();
        // A failed call leaves settings null so the failure panel shows. A successful call with no
        // data ends in the defaults below.
        if (!result.IsSuccess)
        {
            settings = null;
            // The first error text from the result is shown. If the error list is null or empty,
            // the fixed message is used instead.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load settings";
        }
        else if (result.Data != null)
        {
            // A successful reload replaces the whole settings object, so any unsaved edits in the
            // form are dropped.
            settings = result.Data;
        }
        else
        {
            // Initialize with defaults if no settings exist
            settings = new ReceiptSettingsDto
            {
                Id = Guid.Empty,
                ShowOrderNumber = true,
                ShowDateTime = true,
                ShowOrderType = true,
                ShowTableName = true,
                ShowCashierName = true,
                ShowCustomerName = true,
                ShowItemModifiers = true,
                ShowSpecialInstructions = true,
                ShowTaxBreakdown = true,
                ShowPaymentDetails = true,
                DefaultPaperWidth = 80,
                FeedLinesBeforeCut = 3
            };
        }

        // Cleared on every branch, so the page always leaves the spinner and picks the form or the
        // failure panel.
        isLoading = false;
        StateHasChanged();
    }

    private async Task SaveSettings()
    {
        // Settings can be null only after a failed load. The save button is rendered only inside
        // the form, so this guard covers calls that come any other way.
        if (settings == null) return;

        // Clearing errorMessage first hides an alert left over from an earlier failure while the
        // new attempt runs.
        isSaving = true;
        errorMessage = null;
        StateHasChanged();

        // Every edited field is copied into the request. The record Id, which is Guid.Empty for
        // defaults built by LoadSettings, is not part of it.
        var request = new UpdateReceiptSettingsRequest
        {
            LogoUrl = settings.LogoUrl,
            HeaderLine1 = settings.HeaderLine1,
            HeaderLine2 = settings.HeaderLine2,
            HeaderLine3 = settings.HeaderLine3,
            ShowOrderType = settings.ShowOrderType,
            ShowTableName = settings.ShowTableName,
            ShowCashierName = settings.ShowCashierName,
            ShowItemModifiers = settings.ShowItemModifiers,
            ShowSpecialInstructions = settings.ShowSpecialInstructions,
            ShowTaxBreakdown = settings.ShowTaxBreakdown,
            ShowOrderNumber = settings.ShowOrderNumber,
            ShowDateTime = settings.ShowDateTime,
            ShowCustomerName = settings.ShowCustomerName,
            ShowPaymentDetails = settings.ShowPaymentDetails,
            FooterLine1 = settings.FooterLine1,
            FooterLine2 = settings.FooterLine2,
            FooterLine3 = settings.FooterLine3,
            DefaultPaperWidth = settings.DefaultPaperWidth,
            FeedLinesBeforeCut = settings.FeedLinesBeforeCut
        };

        // While this await is pending, isSaving keeps the save button disabled.
        var result = await ReceiptSettingsClient.UpdateAsync(request);

        if (result.IsSuccess)
        {
            // On success, the edited settings stay in the form as they are. Nothing is reloaded
            // from the server.
            Snackbar.Add("Receipt settings saved successfully", Severity.Success);
        }
        else
        {
            // The error is stored as well as shown in the snackbar, so the alert stays above the
            // form. Pressing its Retry reloads and drops the unsaved edits.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to save settings";
            Snackbar.Add(errorMessage, Severity.Error);
        }

        // Reset after both outcomes so the save button works again.
        isSaving = false;
        StateHasChanged();
    }

    #endregion

    #region Navigation

    private void GoBack()
    {
        // The path is fixed. Any edits not yet saved are left behind with the page.
        Navigation.NavigateTo("/settings");
    }

    #endregion
}
