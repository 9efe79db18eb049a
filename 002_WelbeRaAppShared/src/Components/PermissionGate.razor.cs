/*
 * Shows its child content only when the current user holds a required permission; otherwise it
 * shows an access-restricted panel with a manager PIN override, or redirects. CheckAccess runs
 * from OnInitialized and again on parameter updates. It asks PermissionService and sets the
 * hasAccess and showPinDialog flags that BuildRenderTree reads to choose between the content,
 * nothing, or the panel plus ManagerPinDialog. The panel's buttons either navigate to FallbackUrl
 * or open the PIN dialog. A valid PIN handled by HandlePinValidated sets overrideGranted, which
 * stops later parameter updates from re-running the check.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Services;
using MudBlazor;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// Wrapper component that protects content based on user permissions.
/// Shows PIN dialog for manager override if user doesn't have permission.
/// </summary>
public class PermissionGate : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the Icon value of the MudIcon in the restricted panel; MudBlazor
    /// icon parameters take raw SVG content rather than an icon name.
    /// </summary>
    private const string LockIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 8h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm-6 9c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2zm3.1-9H8.9V6c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2z\"/>";

    /// <summary>
    /// The required permission to access content.
    /// </summary>
    [Parameter]
    public string Permission { get; set; }

    /// <summary>
    /// Multiple permissions (user needs at least one).
    /// </summary>
    [Parameter]
    public string[] Permissions { get; set; }

    /// <summary>
    /// Content to show if permission is granted.
    /// </summary>
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Callback when access is granted (either by permission or PIN).
    /// </summary>
    [Parameter]
    public EventCallback<ManagerPinDialog.ManagerPinResult> OnAccessGranted { get; set; }

    /// <summary>
    /// Message to show when access is denied.
    /// </summary>
    [Parameter]
    public string AccessDeniedMessage { get; set; }

    /// <summary>
    /// Page/action name for audit logging.
    /// </summary>
    [Parameter]
    public string PageName { get; set; }

    /// <summary>
    /// Whether to redirect to a different page when permission denied.
    /// </summary>
    [Parameter]
    public bool RedirectOnDenied { get; set; }

    /// <summary>
    /// URL to redirect to when permission denied and RedirectOnDenied is true.
    /// </summary>
    [Parameter]
    public string FallbackUrl { get; set; } = "/dashboard";

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private PermissionService PermissionService { get; set; }

    /// <summary>
    /// Together with showPinDialog this chooses what BuildRenderTree draws: ChildContent when
    /// hasAccess is true, the restricted panel when only showPinDialog is true, and nothing when
    /// both are false, which is also the state before CheckAccess first runs.
    /// </summary>
    private bool hasAccess;
    private bool showPinDialog;
    /// <summary>
    /// Bound two-way to the dialog's IsVisible, so it tracks whether the PIN prompt itself is open,
    /// separately from the restricted panel behind it.
    /// </summary>
    private bool showManagerPinDialog;
    private bool isInitialized;
    /// <summary>
    /// Set only by a valid manager PIN; once true, OnParametersSet no longer calls CheckAccess, so
    /// a later parameter change cannot take away the overridden access.
    /// </summary>
    private bool overrideGranted;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (hasAccess)
        {
            builder.AddContent(0, ChildContent);
            return;
        }

        // Neither granted nor waiting for an override, as when RedirectOnDenied sent the user
        // away, so nothing at all is rendered.
        if (!showPinDialog)
        {
            return;
        }

        // Sequence numbers are fixed literals, one per source position, so the renderer can diff
        // the tree between renders; a newly added element needs its own unused number.
        builder.OpenComponent<MudContainer>(1);
        builder.AddAttribute(2, "MaxWidth", MaxWidth.Small);
        builder.AddAttribute(3, "Class", "d-flex align-center justify-center");
        builder.AddAttribute(4, "Style", "height: 80vh;");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(container =>
        {
            container.OpenComponent<MudPaper>(6);
            container.AddAttribute(7, "Elevation", 3);
            container.AddAttribute(8, "Class", "pa-6 text-center");
            container.AddAttribute(9, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudIcon>(10);
                paper.AddAttribute(11, "Icon", LockIcon);
                paper.AddAttribute(12, "Size", Size.Large);
                paper.AddAttribute(13, "Color", Color.Warning);
                paper.AddAttribute(14, "Class", "mb-4");
                paper.CloseComponent();

                paper.OpenComponent<MudText>(15);
                paper.AddAttribute(16, "Typo", Typo.h5);
                paper.AddAttribute(17, "Class", "mb-2");
                paper.AddAttribute(18, "ChildContent", (RenderFragment)(title =>
                {
                    title.AddContent(19, "Access Restricted");
                }));
                paper.CloseComponent();

                paper.OpenComponent<MudText>(20);
                paper.AddAttribute(21, "Typo", Typo.body1);
                paper.AddAttribute(22, "Color", Color.Secondary);
                paper.AddAttribute(23, "Class", "mb-4");
                paper.AddAttribute(24, "ChildContent", (RenderFragment)(message =>
                {
                    message.AddContent(25, AccessDeniedMessage ?? "You don't have permission to access this page.");
                }));
                paper.CloseComponent();

                paper.OpenComponent<MudStack>(26);
                paper.AddAttribute(27, "Row", true);
                paper.AddAttribute(28, "Justify", (Justify?)Justify.Center);
                paper.AddAttribute(29, "Spacing", 2);
                paper.AddAttribute(30, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudButton>(31);
                    stack.AddAttribute(32, "Variant", Variant.Outlined);
                    stack.AddAttribute(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(35, "Go Back");
                    }));
                    stack.CloseComponent();

                    stack.OpenComponent<MudButton>(36);
                    stack.AddAttribute(37, "Variant", Variant.Filled);
                    stack.AddAttribute(38, "Color", Color.Primary);
                    // Only opens the PIN prompt; access itself changes later, in
                    // HandlePinValidated.
                    stack.AddAttribute(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RequestManagerOverride));
                    stack.AddAttribute(40, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(41, "Manager Override");
                    }));
                    stack.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            container.CloseComponent();
        }));
        builder.CloseComponent();

        // The dialog is rendered whenever the panel is, and its visibility is driven by
        // showManagerPinDialog rather than by adding or removing the component.
        builder.OpenComponent<ManagerPinDialog>(42);
        builder.AddAttribute(43, "Title", "Manager Override Required");
        builder.AddAttribute(44, "Message", "Enter manager PIN to access " + (PageName ?? "this page"));
        builder.AddAttribute(45, "OnValidated", EventCallback.Factory.Create<ManagerPinDialog.ManagerPinResult>(this, HandlePinValidated));
        builder.AddAttribute(46, "OnCancelled", EventCallback.Factory.Create(this, HandlePinCancelled));
        builder.AddAttribute(47, "IsVisible", showManagerPinDialog);
        // Lets the dialog close itself and write the new visibility back, keeping
        // showManagerPinDialog in step with what is on screen.
        builder.AddAttribute(48, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => showManagerPinDialog = value));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        CheckAccess();
    }

    protected override void OnParametersSet()
    {
        // CheckAccess sets isInitialized, so every parameter update after OnInitialized
        // re-evaluates access, including the first OnParametersSet call that follows it, unless
        // a manager override has already granted access.
        if (isInitialized && !overrideGranted)
        {
            CheckAccess();
        }
    }

    private void CheckAccess()
    {
        isInitialized = true;
        
        var hasPermission = false;

        // Permission takes precedence, and Permissions is checked only when it is null or empty;
        // for example, Permission "A" together with Permissions ["B"] checks only "A".
        if (!string.IsNullOrEmpty(Permission))
        {
            hasPermission = PermissionService.HasPermission(Permission);
        }
        else if (Permissions != null && Permissions.Length > 0)
        {
            // Check if user has any of the specified permissions
            hasPermission = PermissionService.HasAnyPermission(Permissions);
        }
        else
        {
            // No permissions specified, allow access
            hasPermission = true;
        }

        if (hasPermission)
        {
            // wasGranted makes OnAccessGranted fire only on the change from no access to access,
            // so a later parameter update that finds the permission again raises no second
            // callback. This path passes a null result, unlike the PIN path.
            var wasGranted = hasAccess;
            hasAccess = true;
            showPinDialog = false;
            if (!wasGranted)
            {
                OnAccessGranted.InvokeAsync(null);
            }
        }
        else
        {
            // Navigates away instead of showing the restricted panel and override option.
            if (RedirectOnDenied)
            {
                NavigationManager.NavigateTo(FallbackUrl);
            }
            else
            {
                hasAccess = false;
                showPinDialog = true;
            }
        }
    }

    private void RequestManagerOverride()
    {
        showManagerPinDialog = true;
    }

    private async Task HandlePinValidated(ManagerPinDialog.ManagerPinResult result)
    {
        if (result.IsValid)
        {
            // All four flags change together: the panel and prompt close, ChildContent is shown,
            // and overrideGranted keeps this access through later parameter updates.
            hasAccess = true;
            showPinDialog = false;
            showManagerPinDialog = false;
            overrideGranted = true;

            // The caller's callback receives the full PIN result and is awaited before the
            // re-render that replaces the panel with ChildContent.
            await OnAccessGranted.InvokeAsync(result);
            
            StateHasChanged();
        }
        // If invalid, keep the dialog open
    }

    private void HandlePinCancelled()
    {
        // Closes only the PIN prompt; showPinDialog stays true, so the restricted panel and its
        // buttons remain.
        showManagerPinDialog = false;
        StateHasChanged();
    }

    private void GoBack()
    {
        // Uses the same FallbackUrl as the RedirectOnDenied path, which is "/dashboard" unless the
        // caller sets another value.
        NavigationManager.NavigateTo(FallbackUrl);
    }
}
