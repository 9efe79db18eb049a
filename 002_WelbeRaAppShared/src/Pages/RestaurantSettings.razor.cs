/*
 * A Blazor page that loads one business branch, lets the user edit its details in a form, and
 * sends the edits back through the branch client. Its render tree is built by hand in code rather
 * than from markup. OnInitializedAsync calls LoadBranchInfo, which stores the fetched record in
 * branchInfo. Each form field's change callback then writes straight into that same object, and
 * SaveSettings copies it into an update request. The isLoading, isSaving, isFormValid and
 * errorMessage fields decide what is shown and whether saving is possible. Helper methods wrap
 * each element they emit in a render region, so their inner sequence numbers can restart at zero
 * for every call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Common.Branches;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The page is reachable at /settings/restaurant and is drawn inside MainLayout.
/// </summary>
[Route("/settings/restaurant")]
[Layout(typeof(MainLayout))]
public class RestaurantSettings : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private AuthService AuthService { get; set; } = default!;

    [Inject]
    private IBranchClient BranchClient { get; set; } = default!;

    [Inject]
    private NavigationManager Navigation { get; set; } = default!;

    /// <summary>
    /// isLoading starts as true, so a render that happens before the first load finishes shows the
    /// spinner rather than the "unable to load" empty state.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// isSaving is true while an update request is in flight. It disables the Save button and shows
    /// a small spinner inside it.
    /// </summary>
    private bool isSaving;
    /// <summary>
    /// isFormValid starts as false and only changes through MudForm's IsValidChanged callback, so
    /// Save stays disabled until the form reports itself valid.
    /// </summary>
    private bool isFormValid;
    /// <summary>
    /// When errorMessage is non-empty, an alert with a retry button is rendered above the page
    /// body. Both loading and saving clear it when they start.
    /// </summary>
    private string? errorMessage;
    /// <summary>
    /// The loaded branch record. The form's fields edit it in place, and a null value selects the
    /// empty state once loading has finished.
    /// </summary>
    private BranchDto? branchInfo;
    /// <summary>
    /// The form reference is assigned by the reference capture in BuildRenderTree after the form
    /// renders.
    /// </summary>
    private MudForm? form;

    /// <summary>
    /// A header is rendered first, then the optional error alert, then exactly one of three bodies:
    /// a spinner while loading, the form when branchInfo is set, or an empty state. The top-level
    /// sequence numbers are grouped into ranges (0, 10, 20, 30, 40). This keeps each call site's
    /// number fixed between renders, so the diffing can match frames correctly even when
    /// conditional blocks appear or disappear.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(3, "Class", "mb-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIconButton>(0);
            header.AddComponentParameter(1, "Icon", Icons.Material.Filled.ArrowBack);
            // The back arrow calls GoBack, the same handler the Cancel button uses.
            header.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            header.CloseComponent();
            header.OpenElement(3, "div");
            AddText(header, 4, "Restaurant Info", Typo.h5);
            AddText(header, 5, "Manage business information", Typo.body2, Color.Secondary);
            header.CloseElement();
        }));
        builder.CloseComponent();

        // The alert can appear alongside the form, for example after a failed save. Its Retry
        // reloads the branch, and a successful reload replaces branchInfo, dropping any unsaved
        // edits.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            builder.OpenComponent<MudAlert>(10);
            builder.AddComponentParameter(11, "Severity", Severity.Error);
            builder.AddComponentParameter(12, "Class", "mb-3");
            builder.AddComponentParameter(13, "Dense", true);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(0, errorMessage);
                alert.OpenComponent<MudButton>(1);
                alert.AddComponentParameter(2, "Variant", Variant.Text);
                alert.AddComponentParameter(3, "Color", Color.Error);
                // Retry reruns the whole load sequence, including the fallback to the default
                // branch.
                alert.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadBranchInfo));
                alert.AddComponentParameter(5, "Class", "ml-2");
                alert.AddComponentParameter(6, "Size", Size.Small);
                alert.AddAttribute(7, "ChildContent", (RenderFragment)(retry => retry.AddContent(0, "Retry")));
                alert.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // Checking isLoading first keeps the form hidden during a reload, even when a previous
        // branchInfo is still held.
        if (isLoading)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "d-flex justify-center align-center");
            builder.AddAttribute(22, "style", "height: 200px;");
            builder.OpenComponent<MudProgressCircular>(23);
            builder.AddComponentParameter(24, "Color", Color.Primary);
            builder.AddComponentParameter(25, "Indeterminate", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (branchInfo != null)
        {
            builder.OpenComponent<MudForm>(30);
            // IsValid and IsValidChanged together make a manual two-way binding, which keeps
            // isFormValid in step with the form's validation state.
            builder.AddComponentParameter(31, "IsValid", isFormValid);
            builder.AddComponentParameter(32, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => isFormValid = value));
            builder.AddAttribute(33, "ChildContent", (RenderFragment)BuildFormContent);
            // The reference capture casts the captured instance to MudForm and stores it in the
            // form field.
            builder.AddComponentReferenceCapture(34, value => form = (MudForm)value);
            builder.CloseComponent();
        }
        else
        {
            // This branch is reached when loading has finished with no branch: the default lookup
            // failed, or the first fetch by id failed. The error alert is rendered above it as
            // well.
            builder.OpenComponent<MudPaper>(40);
            builder.AddComponentParameter(41, "Elevation", 0);
            builder.AddComponentParameter(42, "Class", "pa-6 text-center");
            builder.AddComponentParameter(43, "Style", "background: transparent;");
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudIcon>(0);
                empty.AddComponentParameter(1, "Icon", Icons.Material.Filled.Store);
                empty.AddComponentParameter(2, "Size", Size.Large);
                empty.AddComponentParameter(3, "Color", Color.Secondary);
                empty.AddComponentParameter(4, "Style", "font-size: 4rem;");
                empty.CloseComponent();
                AddText(empty, 5, "Unable to load restaurant info", Typo.h6, cssClass: "mt-3");
                AddText(empty, 6, "Please ensure you have selected a branch", Typo.body2, Color.Secondary, "mb-4");
                empty.OpenComponent<MudButton>(7);
                empty.AddComponentParameter(8, "Variant", Variant.Filled);
                empty.AddComponentParameter(9, "Color", Color.Primary);
                empty.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadBranchInfo));
                empty.AddAttribute(11, "ChildContent", (RenderFragment)(retry =>
                {
                    retry.OpenComponent<MudIcon>(0);
                    retry.AddComponentParameter(1, "Icon", Icons.Material.Filled.Refresh);
                    retry.AddComponentParameter(2, "Class", "mr-2");
                    retry.CloseComponent();
                    retry.AddContent(3, "Retry");
                }));
                empty.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Four section papers are emitted at sequences 0–3, followed by the action row from sequence
    /// 4. Every setter lambda writes into branchInfo, so edits exist only in memory until
    /// SaveSettings sends them. The null-forgiving operators depend on this fragment being rendered
    /// only from the branchInfo != null branch.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder builder)
    {
        AddSectionPaper(builder, 0, section =>
        {
            AddSectionTitle(section, 0, "Business Information");
            // Name and Code are both marked required. Only Name passes custom error text, so Code
            // falls back to the text field's default required message.
            AddTextField(section, 1, "Restaurant Name", branchInfo!.Name, value => branchInfo!.Name = value,
                cssClass: "mb-3", required: true, requiredError: "Restaurant name is required");
            AddTextField(section, 2, "Branch Code", branchInfo!.Code, value => branchInfo!.Code = value,
                cssClass: "mb-3", required: true);
            AddTextField(section, 3, "Description", branchInfo!.Description, value => branchInfo!.Description = value,
                cssClass: "mb-3", placeholder: "Brief description of your restaurant...", lines: 2);

            // The select is bound to BranchType with an explicit Value and ValueChanged pair. Its
            // options are the seven listed enum values, each in its own region.
            section.OpenComponent<MudSelect<BranchType>>(4);
            section.AddComponentParameter(5, "Label", "Branch Type");
            section.AddComponentParameter(6, "Variant", Variant.Outlined);
            section.AddComponentParameter(7, "Class", "mb-3");
            section.AddComponentParameter(8, "Value", branchInfo!.BranchType);
            section.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<BranchType>(this, value => branchInfo!.BranchType = value));
            section.AddAttribute(10, "ChildContent", (RenderFragment)(items =>
            {
                AddBranchTypeItem(items, 0, BranchType.Restaurant, "Restaurant");
                AddBranchTypeItem(items, 1, BranchType.Retail, "Retail Store");
                AddBranchTypeItem(items, 2, BranchType.Warehouse, "Warehouse");
                AddBranchTypeItem(items, 3, BranchType.Office, "Office");
                AddBranchTypeItem(items, 4, BranchType.Factory, "Factory");
                AddBranchTypeItem(items, 5, BranchType.DistributionCenter, "Distribution Center");
                AddBranchTypeItem(items, 6, BranchType.ServiceCenter, "Service Center");
            }));
            section.CloseComponent();
        });

        AddSectionPaper(builder, 1, section =>
        {
            AddSectionTitle(section, 0, "Address");
            AddTextField(section, 1, "Street Address", branchInfo!.Address, value => branchInfo!.Address = value,
                cssClass: "mb-3", placeholder: "123 Main Street");
            // The first grid row has no extra class; the second passes "mt-3" to add space between
            // the two rows.
            AddTwoColumnGrid(section, 2, null,
                left => AddTextField(left, 0, "City", branchInfo!.City, value => branchInfo!.City = value),
                right => AddTextField(right, 0, "State/Province", branchInfo!.State, value => branchInfo!.State = value));
            AddTwoColumnGrid(section, 3, "mt-3",
                left => AddTextField(left, 0, "Postal Code", branchInfo!.PostalCode, value => branchInfo!.PostalCode = value),
                right => AddTextField(right, 0, "Country", branchInfo!.Country, value => branchInfo!.Country = value));
        });

        AddSectionPaper(builder, 2, section =>
        {
            AddSectionTitle(section, 0, "Contact Information");
            AddTextField(section, 1, "Contact Person", branchInfo!.ContactPerson, value => branchInfo!.ContactPerson = value,
                cssClass: "mb-3", placeholder: "Manager name");
            AddTextField(section, 2, "Phone Number", branchInfo!.ContactPhone, value => branchInfo!.ContactPhone = value,
                cssClass: "mb-3", placeholder: "+1 (555) 123-4567", inputType: InputType.Telephone);
            AddTextField(section, 3, "Email Address", branchInfo!.ContactEmail, value => branchInfo!.ContactEmail = value,
                placeholder: "restaurant@example.com", inputType: InputType.Email);
        });

        AddSectionPaper(builder, 3, section =>
        {
            AddSectionTitle(section, 0, "Settings");
            // The switches edit IsActive and TracksInventory directly on branchInfo. Only the
            // first switch gets a bottom margin.
            AddSwitch(section, 1, "Branch Active", branchInfo!.IsActive, value => branchInfo!.IsActive = value, "mb-2");
            AddSwitch(section, 2, "Track Inventory", branchInfo!.TracksInventory, value => branchInfo!.TracksInventory = value);
        });

        builder.OpenComponent<MudStack>(4);
        builder.AddComponentParameter(5, "Row", true);
        builder.AddComponentParameter(6, "Justify", Justify.FlexEnd);
        builder.AddComponentParameter(7, "Spacing", 2);
        builder.AddComponentParameter(8, "Class", "mt-4");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Variant", Variant.Text);
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(cancel => cancel.AddContent(0, "Cancel")));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(4);
            actions.AddComponentParameter(5, "Variant", Variant.Filled);
            actions.AddComponentParameter(6, "Color", Color.Primary);
            actions.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveSettings));
            // The button is disabled when a save is running or the form is invalid. Example:
            // isSaving false and isFormValid false gives Disabled = true.
            actions.AddComponentParameter(8, "Disabled", isSaving || !isFormValid);
            actions.AddAttribute(9, "ChildContent", (RenderFragment)(save =>
            {
                // Adding the spinner before the label shows progress without changing the button's
                // text.
                if (isSaving)
                {
                    save.OpenComponent<MudProgressCircular>(0);
                    save.AddComponentParameter(1, "Size", Size.Small);
                    save.AddComponentParameter(2, "Indeterminate", true);
                    save.AddComponentParameter(3, "Class", "mr-2");
                    save.CloseComponent();
                }
                save.AddContent(4, "Save Changes");
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// OpenRegion gives each call its own sequence scope. That is why two calls such as
    /// AddText(header, 4, …) and AddText(header, 5, …) can both use inner numbers 0–4 without
    /// clashing. Color and Class are added only when supplied, so otherwise MudText keeps its own
    /// defaults.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string text, Typo typo, Color? color = null, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        if (color.HasValue)
        {
            builder.AddComponentParameter(2, "Color", color.Value);
        }
        if (cssClass != null)
        {
            builder.AddComponentParameter(3, "Class", cssClass);
        }
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Section titles all share the subtitle1 style and the same spacing classes.
    /// </summary>
    private static void AddSectionTitle(RenderTreeBuilder builder, int sequence, string text)
    {
        AddText(builder, sequence, text, Typo.subtitle1, cssClass: "mb-3 font-weight-medium");
    }

    /// <summary>
    /// Wraps one form section in an elevated, padded paper. The caller's fragment becomes its child
    /// content.
    /// </summary>
    private static void AddSectionPaper(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 1);
        builder.AddComponentParameter(2, "Class", "pa-4 mb-3");
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The grid holds two MudItem cells, each with xs set to 6, so the left and right fragments
    /// each take half the row at every breakpoint. The Class parameter is skipped when cssClass is
    /// null.
    /// </summary>
    private static void AddTwoColumnGrid(RenderTreeBuilder builder, int sequence, string? cssClass, RenderFragment left, RenderFragment right)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudGrid>(0);
        if (cssClass != null)
        {
            builder.AddComponentParameter(1, "Class", cssClass);
        }
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddComponentParameter(1, "xs", 6);
            grid.AddAttribute(2, "ChildContent", left);
            grid.CloseComponent();
            grid.OpenComponent<MudItem>(3);
            grid.AddComponentParameter(4, "xs", 6);
            grid.AddAttribute(5, "ChildContent", right);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// This helper is not static because EventCallback.Factory.Create needs this component as the
    /// receiver. That lets the component re-render after setValue runs. Optional parameters are
    /// emitted only when given, and Lines only when it is above zero, so the default of 0 leaves a
    /// single-line field.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string? value, Action<string> setValue,
        string? cssClass = null, string? placeholder = null, bool required = false, string? requiredError = null,
        int lines = 0, InputType? inputType = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        if (required)
        {
            builder.AddComponentParameter(3, "Required", true);
        }
        if (requiredError != null)
        {
            builder.AddComponentParameter(4, "RequiredError", requiredError);
        }
        if (lines > 0)
        {
            builder.AddComponentParameter(5, "Lines", lines);
        }
        if (placeholder != null)
        {
            builder.AddComponentParameter(6, "Placeholder", placeholder);
        }
        if (inputType.HasValue)
        {
            builder.AddComponentParameter(7, "InputType", inputType.Value);
        }
        if (cssClass != null)
        {
            builder.AddComponentParameter(8, "Class", cssClass);
        }
        // Value is passed as a nullable string. Changes come back through setValue, which the
        // callers point at one branchInfo property.
        builder.AddComponentParameter(9, "Value", value);
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// A bool switch bound through Value and ValueChanged, in the same way as AddTextField. Class
    /// is added only when cssClass is given.
    /// </summary>
    private void AddSwitch(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> setValue, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSwitch<bool>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        if (cssClass != null)
        {
            builder.AddComponentParameter(3, "Class", cssClass);
        }
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits one select option. The enum value is the option's value and text is its visible label.
    /// </summary>
    private static void AddBranchTypeItem(RenderTreeBuilder builder, int sequence, BranchType value, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSelectItem<BranchType>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The page's only automatic load happens here. Later loads come from the Retry buttons.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await LoadBranchInfo();
    }

    /// <summary>
    /// Whether CurrentBranchId is empty or does not parse as a Guid, both cases fall back to
    /// GetDefaultAsync. For example, "abc" fails TryParse and takes the default path. A parseable
    /// id goes to GetByIdAsync. On failure branchInfo is left as it was, so a previously loaded
    /// branch can stay on screen next to the error.
    /// </summary>
    private async Task LoadBranchInfo()
    {
        isLoading = true;
        errorMessage = null;
        // Rendering here, before the first await, shows the spinner and clears the old alert right
        // away.
        StateHasChanged();

        var branchIdStr = AuthService.CurrentBranchId;
        if (string.IsNullOrEmpty(branchIdStr) ||
            !Guid.TryParse(branchIdStr, out var branchId))
        {
            // Try to get default branch
            var defaultResult = await BranchClient.GetDefaultAsync();
            // Success requires both IsSuccess and non-null Data. A successful result without data
            // is treated as a failure.
            if (defaultResult.IsSuccess && defaultResult.Data != null)
            {
                branchInfo = defaultResult.Data;
            }
            else
            {
                errorMessage = "No branch configured";
            }
        }
        else
        {
            var result = await BranchClient.GetByIdAsync(branchId);
            if (result.IsSuccess && result.Data != null)
            {
                branchInfo = result.Data;
            }
            else
            {
                // The first server error is shown when one exists; otherwise a generic message is
                // used.
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load branch info";
            }
        }

        // The flag is cleared and a render is requested after both paths, so the spinner goes away
        // whether the load succeeded or not.
        isLoading = false;
        StateHasChanged();
    }

    /// <summary>
    /// Returns at once when nothing has been loaded. The request copies every field from
    /// branchInfo, including IsDeliverySupported and IsPickupSupported, which the form does not
    /// display, so their loaded values are sent back unchanged.
    /// </summary>
    private async Task SaveSettings()
    {
        if (branchInfo == null) return;

        isSaving = true;
        errorMessage = null;
        StateHasChanged();

        var updateRequest = new UpdateBranchRequest
        {
            Id = branchInfo.Id,
            Name = branchInfo.Name,
            Code = branchInfo.Code,
            BranchType = branchInfo.BranchType,
            Description = branchInfo.Description,
            Address = branchInfo.Address,
            City = branchInfo.City,
            State = branchInfo.State,
            Country = branchInfo.Country,
            PostalCode = branchInfo.PostalCode,
            ContactPerson = branchInfo.ContactPerson,
            ContactPhone = branchInfo.ContactPhone,
            ContactEmail = branchInfo.ContactEmail,
            IsActive = branchInfo.IsActive,
            TracksInventory = branchInfo.TracksInventory,
            IsDeliverySupported = branchInfo.IsDeliverySupported,
            IsPickupSupported = branchInfo.IsPickupSupported
        };

        // The branch id is passed both as the call argument and inside the request body.
        var result = await BranchClient.UpdateAsync(branchInfo.Id, updateRequest);
        if (result.IsSuccess)
        {
            Snackbar.Add("Restaurant info saved successfully", Severity.Success);
        }
        else
        {
            // A failure message shows both as the persistent alert and as a snackbar. After a
            // success nothing is reloaded, and branchInfo keeps the edited values.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to save settings";
            Snackbar.Add(errorMessage, Severity.Error);
        }

        isSaving = false;
        StateHasChanged();
    }

    /// <summary>
    /// Navigates to the settings list without saving, so in-memory edits are not sent.
    /// </summary>
    private void GoBack()
    {
        Navigation.NavigateTo("/settings");
    }
}
