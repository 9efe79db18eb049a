/*
 * Builds a MudBlazor dialog by hand with RenderTreeBuilder that has a manager pick their name from
 * a list and enter a PIN to authorize an action. When the dialog becomes visible, through a
 * parameter change or ShowAsync, LoadManagers resolves a branch id and fetches that branch's
 * managers from the server through IUserPinClient. If the API is unreachable, it uses approvers
 * cached on the device by OfflineSignInStore instead and sets offlineMode. VerifyPin then checks
 * the PIN on the server or locally, depending on that flag. On success the form is reset and
 * hidden, and the parent gets IsVisibleChanged(false) and then OnValidated; Cancel and the
 * dialog's own close raise OnCancelled instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.UserPin;
using MudBlazor;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// The markup is produced in code, so every OpenComponent and AddAttribute call carries a literal
/// sequence number that must stay the same for its call site across renders, letting the renderer
/// diff frames correctly.
/// </summary>
public class ManagerPinDialog : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the Icon value of the MudIcon in the title row.
    /// </summary>
    private const string SecurityIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 1L3 5v6c0 5.55 3.84 10.74 9 12 5.16-1.26 9-6.45 9-12V5l-9-4zm0 10.99h7c-.53 4.12-3.28 7.79-7 8.94V12H5V6.3l7-3.11v8.8z\"/>";
    /// <summary>
    /// SVG path markup for the icon shown inside the Authorize button.
    /// </summary>
    private const string CheckCircleIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";

    /// <summary>
    /// Set to true by LoadOfflineApproversAsync and back to false at the start of each load that
    /// reaches the server step, so VerifyPin checks the PIN the same way the shown list was
    /// obtained.
    /// </summary>
    private bool offlineMode;
    [Parameter] public string Title { get; set; } = "Manager Authorization Required";
    [Parameter] public bool IsVisible { get; set; }
    /// <summary>
    /// Two-way binding partner of IsVisible; the dialog invokes it with false on success and
    /// cancel, and with true from ShowAsync or an open request.
    /// </summary>
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public string? Message { get; set; }
    [Parameter] public EventCallback<ManagerPinResult> OnValidated { get; set; }
    [Parameter] public EventCallback OnCancelled { get; set; }
    /// <summary>
    /// Guid.Empty means no override, and LoadManagers then reads the branch from the POS
    /// configuration.
    /// </summary>
    [Parameter] public Guid BranchIdOverride { get; set; } = Guid.Empty;

    /// <summary>
    /// Permissions the approving manager must hold. When the server can't be reached, only
    /// managers cached on this device with these permissions are offered, and their PIN is
    /// checked locally. Without permissions the approval needs the server.
    /// </summary>
    [Parameter] public IReadOnlyCollection<string>? OfflinePermissions { get; set; }

    [Inject] private ILogger<ManagerPinDialog> Logger { get; set; } = default!;
    [Inject] private OfflineSignInStore OfflineSignIn { get; set; } = default!;
    [Inject] private ConnectivityService Connectivity { get; set; } = default!;
    [Inject] private PosConfigurationService PosConfigService { get; set; } = default!;
    [Inject] private IUserPinClient UserPinClient { get; set; } = default!;

    /// <summary>
    /// Always replaced with a new list rather than changed in place; a count of zero makes
    /// RenderContent show the "no managers" or error alert.
    /// </summary>
    private List<BranchManagerDto> managers = new();
    private BranchManagerDto? selectedManager;
    private string? pin;
    private string? errorMessage;
    private bool isLoadingManagers;
    private bool isProcessing;
    private bool isLocked;
    /// <summary>
    /// Starts at 3, and RenderContent shows the "attempt(s) remaining" caption only for 1 or 2.
    /// </summary>
    private int remainingAttempts = 3;
    /// <summary>
    /// Set only once LoadManagers has resolved a non-empty branch; VerifyPin does nothing while it
    /// is null.
    /// </summary>
    private Guid? branchId;
    private Guid _lastSentBranchId = Guid.Empty;
    private string _debugResponse = "Init";
    /// <summary>
    /// Visibility seen on the previous parameter set, used to detect the false-to-true edge so
    /// managers load once per opening and not on every parent re-render.
    /// </summary>
    private bool _wasVisible = false;

    /// <summary>
    /// BackdropClick is false, so a click outside does not close the dialog; the close button and
    /// Escape come back through OnDialogVisibleChanged and are treated as a cancel.
    /// </summary>
    private DialogOptions dialogOptions = new()
    {
        CloseButton = true,
        MaxWidth = MaxWidth.ExtraSmall,
        FullWidth = true,
        CloseOnEscapeKey = true,
        BackdropClick = false
    };

    /// <summary>
    /// A whitespace-only PIN such as "    " is rejected even though its length is 4; with the
    /// field's MaxLength of 6, accepted PINs are 4 to 6 characters.
    /// </summary>
    private bool CanSubmit => selectedManager != null &&
                              !string.IsNullOrWhiteSpace(pin) &&
                              pin.Length >= 4;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Visible", IsVisible);
        builder.AddComponentParameter(2, "VisibleChanged", EventCallback.Factory.Create<bool>(this, OnDialogVisibleChanged));
        builder.AddComponentParameter(3, "Options", dialogOptions);
        // The three fragments are method groups that run on each render of MudDialog, so they
        // always read the current field values rather than values captured here.
        builder.AddAttribute(4, "TitleContent", (RenderFragment)RenderTitle);
        builder.AddAttribute(18, "DialogContent", (RenderFragment)RenderContent);
        builder.AddAttribute(135, "DialogActions", (RenderFragment)RenderActions);
        builder.CloseComponent();
        // Defines the manager-list class used by the picker's MudList, capping it at 300px high
        // with vertical scrolling.
        builder.AddMarkupContent(160, "<style>\r\n    .manager-list {\r\n        max-height: 300px;\r\n        overflow-y: auto;\r\n    }\r\n</style>");
    }

    private void RenderTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(5);
        builder.AddComponentParameter(6, "Row", true);
        builder.AddComponentParameter(7, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(8, "Spacing", 2);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIcon>(10);
            header.AddComponentParameter(11, "Icon", SecurityIcon);
            header.AddComponentParameter(12, "Color", Color.Warning);
            header.CloseComponent();

            header.OpenComponent<MudText>(14);
            header.AddComponentParameter(15, "Typo", Typo.h6);
            header.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Title)));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the optional Message and the status alert, then exactly one stage: spinner,
    /// empty/error alert, manager picker, or PIN form. Loading is checked first so a list emptied
    /// before a load is not reported as having no managers.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        if (!string.IsNullOrEmpty(Message))
        {
            builder.OpenComponent<MudAlert>(19);
            builder.AddComponentParameter(20, "Severity", Severity.Info);
            builder.AddComponentParameter(21, "Dense", true);
            builder.AddComponentParameter(22, "Class", "mb-3");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(alert => alert.AddContent(24, Message)));
            builder.CloseComponent();
        }

        // Shows the manager count and _debugResponse, which OnParametersSetAsync, LoadManagers and
        // VerifyPin overwrite as they progress.
        builder.OpenComponent<MudAlert>(25);
        builder.AddComponentParameter(26, "Severity", Severity.Warning);
        builder.AddComponentParameter(27, "Dense", true);
        builder.AddComponentParameter(28, "Class", "mb-3");
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(alert =>
        {
            alert.AddMarkupContent(30, "DEBUG: Mgrs=");
            alert.AddContent(31, managers.Count);
            alert.AddContent(32, " | ");
            alert.AddContent(33, _debugResponse);
        }));
        builder.CloseComponent();

        if (isLoadingManagers)
        {
            builder.OpenComponent<MudStack>(34);
            builder.AddComponentParameter(35, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(36, "Spacing", 2);
            builder.AddComponentParameter(37, "Class", "py-4");
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(loading =>
            {
                loading.OpenComponent<MudProgressCircular>(39);
                loading.AddComponentParameter(40, "Color", Color.Primary);
                loading.AddComponentParameter(41, "Indeterminate", true);
                loading.CloseComponent();

                loading.OpenComponent<MudText>(43);
                loading.AddComponentParameter(44, "Color", Color.Secondary);
                loading.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, "Loading managers...")));
                loading.CloseComponent();
            }));
            builder.CloseComponent();
            // Returning here hides the picker and form until isLoadingManagers is cleared by the
            // load's finally block.
            return;
        }

        // This covers both an empty server result and a load that failed before anything arrived,
        // so errorMessage is shown here when it is set.
        if (managers.Count == 0)
        {
            builder.OpenComponent<MudAlert>(47);
            builder.AddComponentParameter(48, "Severity", Severity.Warning);
            builder.AddComponentParameter(49, "Dense", true);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(51, string.IsNullOrEmpty(errorMessage)
                    ? "No managers with PINs are configured for this branch. Please contact an administrator."
                    : errorMessage)));
            builder.CloseComponent();
            return;
        }

        // Picker stage: shown until a manager is chosen, and again after ClearSelection.
        if (selectedManager == null)
        {
            builder.OpenComponent<MudText>(52);
            builder.AddComponentParameter(53, "Typo", Typo.subtitle2);
            builder.AddComponentParameter(54, "Class", "mb-2");
            builder.AddAttribute(55, "ChildContent", (RenderFragment)(text => text.AddContent(56, "Select Manager")));
            builder.CloseComponent();

            builder.OpenComponent<MudList<BranchManagerDto>>(58);
            builder.AddComponentParameter(59, "Clickable", "true");
            builder.AddComponentParameter(60, "Dense", true);
            builder.AddComponentParameter(61, "Class", "manager-list");
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(list =>
            {
                // C# gives each foreach iteration its own manager variable, so each OnClick lambda
                // passes the manager of its own row to SelectManager.
                foreach (var manager in managers)
                {
                    list.OpenComponent<MudListItem<BranchManagerDto>>(63);
                    list.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectManager(manager)));
                    list.AddAttribute(65, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudStack>(66);
                        item.AddComponentParameter(67, "Row", true);
                        item.AddComponentParameter(68, "AlignItems", AlignItems.Center);
                        item.AddComponentParameter(69, "Spacing", 2);
                        item.AddAttribute(70, "ChildContent", (RenderFragment)(row =>
                        {
                            row.OpenComponent<MudAvatar>(71);
                            row.AddComponentParameter(72, "Color", Color.Primary);
                            row.AddComponentParameter(73, "Size", Size.Small);
                            row.AddAttribute(74, "ChildContent", (RenderFragment)(avatar => avatar.AddContent(75, Initial(manager.FullName))));
                            row.CloseComponent();

                            row.OpenComponent<MudText>(77);
                            row.AddAttribute(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, manager.FullName)));
                            row.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    list.CloseComponent();
                }
            }));
            builder.CloseComponent();
            return;
        }

        // PIN form stage for the chosen manager; the ! on selectedManager holds because this
        // branch runs only when it is set.
        builder.OpenComponent<MudStack>(80);
        builder.AddComponentParameter(81, "Spacing", 2);
        builder.AddAttribute(82, "ChildContent", (RenderFragment)(form =>
        {
            form.OpenComponent<MudStack>(83);
            form.AddComponentParameter(84, "Row", true);
            form.AddComponentParameter(85, "AlignItems", AlignItems.Center);
            form.AddComponentParameter(86, "Spacing", 2);
            form.AddAttribute(87, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudAvatar>(88);
                row.AddComponentParameter(89, "Color", Color.Primary);
                row.AddComponentParameter(90, "Size", Size.Small);
                row.AddAttribute(91, "ChildContent", (RenderFragment)(avatar => avatar.AddContent(92, Initial(selectedManager!.FullName))));
                row.CloseComponent();

                row.OpenComponent<MudText>(94);
                row.AddComponentParameter(95, "Typo", Typo.subtitle1);
                row.AddAttribute(96, "ChildContent", (RenderFragment)(text => text.AddContent(97, selectedManager!.FullName)));
                row.CloseComponent();

                row.OpenComponent<MudSpacer>(99);
                row.CloseComponent();

                row.OpenComponent<MudButton>(101);
                row.AddComponentParameter(102, "Variant", Variant.Text);
                row.AddComponentParameter(103, "Size", Size.Small);
                // Returns to the picker through ClearSelection, keeping the loaded list; it is
                // disabled while a verification is in flight.
                row.AddComponentParameter(104, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSelection));
                row.AddComponentParameter(105, "Disabled", isProcessing);
                row.AddAttribute(106, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(107, "Change")));
                row.CloseComponent();
            }));
            form.CloseComponent();

            // Returning from the fragment here hides the PIN field, caption and error;
            // RenderActions hides Authorize under the same flag.
            if (isLocked)
            {
                form.OpenComponent<MudAlert>(108);
                form.AddComponentParameter(109, "Severity", Severity.Error);
                form.AddComponentParameter(110, "Dense", true);
                form.AddAttribute(111, "ChildContent", (RenderFragment)(alert =>
                    alert.AddMarkupContent(112, "Account locked due to too many failed attempts. Please try again later or contact a supervisor.")));
                form.CloseComponent();
                return;
            }

            form.OpenComponent<MudTextField<string>>(113);
            form.AddComponentParameter(114, "Label", "Enter PIN");
            form.AddComponentParameter(115, "Variant", Variant.Outlined);
            form.AddComponentParameter(116, "InputType", InputType.Password);
            form.AddComponentParameter(117, "AutoFocus", true);
            form.AddComponentParameter(118, "MaxLength", 6);
            form.AddComponentParameter(119, "Disabled", isProcessing);
            form.AddComponentParameter(120, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
            // Immediate makes ValueChanged fire on each keystroke, so pin and CanSubmit are
            // current when HandleKeyDown sees Enter.
            form.AddComponentParameter(121, "Immediate", true);
            form.AddComponentParameter(122, "Value", pin);
            // Only stores the value; the EventCallback created with this as receiver re-renders
            // the component afterwards.
            form.AddComponentParameter(123, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { pin = value; }));
            form.CloseComponent();

            // For example, after a wrong PIN the server reports RemainingAttempts 2, and the
            // caption reads "2 attempt(s) remaining"; a fresh 3 or a spent 0 shows nothing.
            if (remainingAttempts > 0 && remainingAttempts < 3)
            {
                form.OpenComponent<MudText>(124);
                form.AddComponentParameter(125, "Typo", Typo.caption);
                form.AddComponentParameter(126, "Color", Color.Warning);
                form.AddAttribute(127, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(128, remainingAttempts);
                    text.AddMarkupContent(129, " attempt(s) remaining");
                }));
                form.CloseComponent();
            }

            // Holds verification errors here; load errors are shown by the empty-list alert
            // instead.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                form.OpenComponent<MudAlert>(130);
                form.AddComponentParameter(131, "Severity", Severity.Error);
                form.AddComponentParameter(132, "Dense", true);
                form.AddAttribute(133, "ChildContent", (RenderFragment)(alert => alert.AddContent(134, errorMessage)));
                form.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Cancel is always offered; Authorize appears only after a manager is picked and while not
    /// locked.
    /// </summary>
    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(136);
        builder.AddComponentParameter(137, "Variant", Variant.Text);
        builder.AddComponentParameter(138, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddComponentParameter(139, "Disabled", isProcessing);
        builder.AddAttribute(140, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(141, "Cancel")));
        builder.CloseComponent();

        if (selectedManager != null && !isLocked)
        {
            builder.OpenComponent<MudButton>(142);
            builder.AddComponentParameter(143, "Variant", Variant.Filled);
            builder.AddComponentParameter(144, "Color", Color.Primary);
            builder.AddComponentParameter(145, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, VerifyPin));
            // Disabled until CanSubmit holds and while verifying, matching the guards in
            // HandleKeyDown and VerifyPin.
            builder.AddComponentParameter(146, "Disabled", !CanSubmit || isProcessing);
            builder.AddAttribute(147, "ChildContent", (RenderFragment)(button =>
            {
                if (isProcessing)
                {
                    button.OpenComponent<MudProgressCircular>(148);
                    button.AddComponentParameter(149, "Size", Size.Small);
                    button.AddComponentParameter(150, "Indeterminate", true);
                    button.AddComponentParameter(151, "Class", "mr-2");
                    button.CloseComponent();
                    button.AddMarkupContent(153, "<span>Verifying...</span>");
                    return;
                }

                button.OpenComponent<MudIcon>(154);
                button.AddComponentParameter(155, "Icon", CheckCircleIcon);
                button.AddComponentParameter(156, "Class", "mr-1");
                button.CloseComponent();
                button.AddMarkupContent(158, "<span>Authorize</span>");
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// "Maria" gives 'M'. Only a null name yields '?'; for an empty string FirstOrDefault returns
    /// the default char.
    /// </summary>
    private static char Initial(string? name) => name?.FirstOrDefault() ?? '?';

    /// <summary>
    /// Runs whenever the parent supplies parameters, but starts a load only on the render where
    /// IsVisible turns from false to true.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        var justBecameVisible = IsVisible && !_wasVisible;
        _wasVisible = IsVisible;
        _debugResponse = $"Params:Vis={IsVisible},JustVis={justBecameVisible},BrId={BranchIdOverride}";

        if (!justBecameVisible)
            return;

        // Skips starting a second load while one is in flight; LoadManagers raises
        // isLoadingManagers only after the branch id has been resolved.
        if (!isLoadingManagers)
        {
            _debugResponse = "Loading...";
            // Clears the previous list so managers from an earlier opening or branch are not shown
            // while the new load runs.
            managers = new();
            await LoadManagers();
        }
        else
        {
            _debugResponse = $"Skip:Loading={isLoadingManagers}";
        }
    }

    /// <summary>
    /// Resolves the branch id, records it in branchId for VerifyPin, then fills managers from the
    /// server, or from the offline cache when the API is unreachable. Errors end up in
    /// errorMessage.
    /// </summary>
    private async Task LoadManagers()
    {
        // Reads the parameter once so a parameter change during the awaits below does not switch
        // the branch halfway through the load.
        var capturedBranchId = BranchIdOverride;
        Console.WriteLine($"[ManagerPinDialog] LoadManagers called. BranchIdOverride={BranchIdOverride}, Captured={capturedBranchId}");
        Logger.LogWarning("LoadManagers called. BranchIdOverride={BranchIdOverride}, Captured={CapturedBranchId}", BranchIdOverride, capturedBranchId);

        // Use captured parameter or fallback to local config
        Guid branchIdToUse;
        if (capturedBranchId != Guid.Empty)
        {
            branchIdToUse = capturedBranchId;
            Console.WriteLine($"[ManagerPinDialog] Using captured BranchIdOverride={branchIdToUse}");
        }
        else
        {
            Console.WriteLine("[ManagerPinDialog] BranchIdOverride is empty, checking config...");
            var posConfig = await PosConfigService.GetBranchConfigAsync();
            // The configuration is a nullable value, hence .Value below; without it the load stops
            // with an error and leaves managers empty.
            if (posConfig == null)
            {
                Console.WriteLine("[ManagerPinDialog] No config found, cannot load managers");
                errorMessage = "No branch selected. Please select a branch first.";
                return;
            }
            branchIdToUse = posConfig.Value.BranchId;
            Console.WriteLine($"[ManagerPinDialog] Using config branchId={branchIdToUse}");
        }

        // The configuration can also hold Guid.Empty, so the id is checked again after either
        // source.
        if (branchIdToUse == Guid.Empty)
        {
            Console.WriteLine("[ManagerPinDialog] branchIdToUse is still empty after all checks!");
            errorMessage = "No branch selected. Please select a branch first.";
            return;
        }

        branchId = branchIdToUse;
        isLoadingManagers = true;
        errorMessage = null;
        offlineMode = false;
        // Renders the spinner before the first await so the user sees loading at once.
        StateHasChanged();

        // LoadOfflineApproversAsync clears isLoadingManagers itself, which is why this path
        // returns before the try/finally below.
        if (!Connectivity.IsApiReachable)
        {
            await LoadOfflineApproversAsync(branchIdToUse);
            return;
        }

        try
        {
            _lastSentBranchId = branchIdToUse;
            _debugResponse = "Calling API...";
            StateHasChanged();

            // A null result, which only updates the status text, leaves managers empty, so the
            // empty-list alert shows.
            var result = await UserPinClient.GetBranchManagersAsync(branchIdToUse);

            if (result == null)
            {
                _debugResponse = "RESULT IS NULL!";
            }
            else
            {
                _debugResponse = $"OK:{result.IsSuccess},Data:{result.Data != null},Cnt:{result.Data?.Count ?? -1}";

                // Only a successful call with data replaces the list; an empty list here produces
                // the "no managers" alert.
                if (result.IsSuccess && result.Data != null)
                {
                    managers = result.Data;
                    _debugResponse += $",Mgrs:{managers.Count}";
                    foreach (var m in managers)
                    {
                        _debugResponse += $"|{m.FullName}";
                    }
                }
                else if (ServerUnreachable.Is(result))
                {
                    // Refreshes the connectivity state before falling back to cached approvers;
                    // the return still runs the finally block.
                    await Connectivity.CheckNowAsync();
                    await LoadOfflineApproversAsync(branchIdToUse);
                    return;
                }
                else
                {
                    // Takes the first server error, or generic text when Errors is null or empty.
                    errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load managers";
                    _debugResponse += $",Err:{errorMessage}";
                }
            }

            Logger.LogInformation("LoadManagers finished for branch {BranchId}: {Outcome}",
                branchIdToUse, _debugResponse);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "LoadManagers failed for branch {BranchId}", branchIdToUse);
            _debugResponse = $"EX:{ex.GetType().Name}:{ex.Message}";
            if (ex.InnerException != null)
            {
                _debugResponse += $"|Inner:{ex.InnerException.Message}";
            }
            // managers stays as it was, empty when opened through OnParametersSetAsync or
            // ShowAsync, so this message appears in the empty-list alert.
            errorMessage = $"Error: {ex.Message}";
        }
        finally
        {
            // Runs on every exit from the try, including the offline fallback return, so the
            // spinner always clears.
            isLoadingManagers = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Loads the managers cached on this device who hold the requested permissions, used
    /// when the server can't be reached.
    /// </summary>
    private async Task LoadOfflineApproversAsync(Guid branchIdToUse)
    {
        // Set before any early return, so a dialog without OfflinePermissions is also in offline
        // mode, with an empty list and nothing to select.
        offlineMode = true;
        try
        {
            var offline = OfflinePermissions;
            // An empty permission set is treated like none: offline approval is refused outright.
            if (offline == null || offline.Count == 0)
            {
                managers = new();
                errorMessage = "This approval needs the connection to the server.";
                return;
            }

            var approvers = await OfflineSignIn.GetApproversAsync(branchIdToUse, OfflinePermissions);
            // Maps the cached approvers to BranchManagerDto, filling only UserId and FullName, so
            // the picker and form render them like server results.
            managers = approvers.Select(a => new BranchManagerDto
            {
                UserId = a.UserId,
                FullName = a.DisplayName
            }).ToList();

            // The loaded list is empty here, so this message shows in the empty-list alert.
            if (managers.Count == 0)
                errorMessage = "No manager who can approve this has signed in on this POS device before, so it can't be approved offline.";
        }
        finally
        {
            isLoadingManagers = false;
            StateHasChanged();
        }
    }

    private async Task VerifyPinOfflineAsync()
    {
        // Called only from VerifyPin after its checks that selectedManager, pin and branchId are
        // set, which justifies the ! operators.
        var result = await OfflineSignIn.VerifyUserAsync(selectedManager!.UserId, pin!, branchId!.Value);

        switch (result.Status)
        {
            // The identity comes from the selected entry, since the local check returns only a
            // status; the server path takes the identity from the response.
            case OfflineSignInStore.Status.SignedIn:
                var pinResult = new ManagerPinResult
                {
                    IsValid = true,
                    ManagerUserId = selectedManager!.UserId,
                    ManagerName = selectedManager!.FullName
                };
                // Resets before notifying the parent, so a handler that reopens the dialog starts
                // from a clean form.
                ResetForm();
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
                await OnValidated.InvokeAsync(pinResult);
                break;

            case OfflineSignInStore.Status.Locked:
                isLocked = true;
                errorMessage = "Locked after too many wrong PINs. It unlocks at this manager's next online sign-in.";
                break;

            case OfflineSignInStore.Status.WrongPin:
                // Takes the count from the local store so the caption shows the real number left;
                // clearing pin disables Authorize until a new PIN is typed.
                remainingAttempts = result.AttemptsLeft;
                errorMessage = "Invalid PIN. Please try again.";
                pin = null;
                break;

            default:
                // Any other status counts as the PIN being uncheckable locally, with no lock and
                // the attempt count unchanged.
                errorMessage = "This manager's PIN can't be checked offline on this POS device.";
                break;
        }
    }

    /// <summary>
    /// Starts the PIN stage for this manager with a clean form; attempts and lock shown in the
    /// dialog reset until the next verification reports them.
    /// </summary>
    private void SelectManager(BranchManagerDto manager)
    {
        selectedManager = manager;
        pin = null;
        errorMessage = null;
        isLocked = false;
        remainingAttempts = 3;
        StateHasChanged();
    }

    /// <summary>
    /// Same resets as SelectManager but back to the picker; the manager list is kept, so no reload
    /// happens.
    /// </summary>
    private void ClearSelection()
    {
        selectedManager = null;
        pin = null;
        errorMessage = null;
        isLocked = false;
        remainingAttempts = 3;
        StateHasChanged();
    }

    /// <summary>
    /// Lets Enter in the PIN field submit under the same conditions as the enabled Authorize
    /// button.
    /// </summary>
    private async Task HandleKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter" && CanSubmit && !isProcessing && !isLocked)
        {
            await VerifyPin();
        }
    }

    private async Task VerifyPin()
    {
        // Rechecks the conditions because the button state can be stale, and branchId is null when
        // no branch was resolved.
        if (!CanSubmit || selectedManager == null || branchId == null)
            return;

        // isProcessing disables the inputs and buttons and shows the spinner, which
        // StateHasChanged renders before the first await.
        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            // The return still runs the finally block, so isProcessing is cleared after an offline
            // check too.
            if (offlineMode)
            {
                await VerifyPinOfflineAsync();
                return;
            }

            var request = new VerifyManagerPinRequest
            {
                UserId = selectedManager!.UserId,
                BranchId = branchId!.Value,
                Pin = pin!
            };

            var result = await UserPinClient.VerifyManagerPinAsync(request);

            // Requires both a successful call and IsValid true; a successful call that reports an
            // invalid PIN goes to the else branch.
            if (result.IsSuccess && result.Data?.IsValid == true)
            {
                // Success!
                var pinResult = new ManagerPinResult
                {
                    IsValid = true,
                    ManagerUserId = result.Data.UserId,
                    ManagerName = result.Data.UserName
                };

                // ResetForm runs first, then the parent learns of the hide and finally of the
                // approval.
                ResetForm();
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
                await OnValidated.InvokeAsync(pinResult);
            }
            else
            {
                // Invalid PIN or locked
                if (result.Data?.IsLocked == true)
                {
                    isLocked = true;
                    errorMessage = "Account locked due to too many failed attempts.";
                }
                else
                {
                    // When the response has no data, the counter falls back to 2, so the caption
                    // reads "2 attempt(s) remaining" and the generic message shows.
                    remainingAttempts = result.Data?.RemainingAttempts ?? 2;
                    errorMessage = result.Data?.ErrorMessage ?? "Invalid PIN. Please try again.";
                }
                // Clearing the PIN on every failure makes CanSubmit false until the manager types
                // again.
                pin = null;
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "VerifyPin failed for manager {UserId} at branch {BranchId}",
                selectedManager?.UserId, branchId);
            _debugResponse = $"VerifyEX:{ex.GetType().Name}:{ex.Message}";
            errorMessage = $"Error: {ex.Message}";
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Resets and hides the form, notifies the binding, then raises OnCancelled so the parent sees
    /// visibility already updated.
    /// </summary>
    private async Task Cancel()
    {
        ResetForm();
        IsVisible = false;
        _wasVisible = false;  // Reset so the next time the dialog becomes visible it loads afresh
        await IsVisibleChanged.InvokeAsync(false);
        await OnCancelled.InvokeAsync();
    }

    /// <summary>
    /// Handles visibility changes requested by the dialog itself (its close button or the
    /// Escape key); a close request is treated as a cancel.
    /// </summary>
    private async Task OnDialogVisibleChanged(bool visible)
    {
        // Ignores change reports that match the current state, so echoes of the bound value cause
        // no extra callbacks.
        if (visible == IsVisible)
            return;

        if (!visible)
        {
            await Cancel();
            return;
        }

        // An open request from the dialog is passed on to the binding without loading; loading
        // follows when the parent sends IsVisible back.
        IsVisible = true;
        await IsVisibleChanged.InvokeAsync(true);
    }

    /// <summary>
    /// Clears the selection, PIN, attempt state and list, but not branchId, offlineMode or
    /// _wasVisible; offlineMode is reset by the next load that reaches the server step, and
    /// _wasVisible by Cancel.
    /// </summary>
    private void ResetForm()
    {
        selectedManager = null;
        pin = null;
        errorMessage = null;
        isProcessing = false;
        isLocked = false;
        remainingAttempts = 3;
        managers = new();
    }

    /// <summary>
    /// Opens the dialog through a component reference: it resets, raises IsVisibleChanged(true) and
    /// awaits LoadManagers directly rather than waiting for OnParametersSetAsync.
    /// </summary>
    public async Task ShowAsync()
    {
        Logger.LogInformation("ShowAsync called. BranchIdOverride={BranchIdOverride}", BranchIdOverride);
        ResetForm();
        IsVisible = true;
        await IsVisibleChanged.InvokeAsync(true);
        await LoadManagers();
    }

    /// <summary>
    /// Hides the dialog without invoking IsVisibleChanged or OnCancelled, so a parent's bound
    /// visibility value is not updated by this call.
    /// </summary>
    public void Close()
    {
        ResetForm();
        IsVisible = false;
    }

    /// <summary>
    /// Passed to OnValidated and built only on a successful check, where IsValid is always true.
    /// </summary>
    public class ManagerPinResult
    {
        public bool IsValid { get; set; }
        public Guid? ManagerUserId { get; set; }
        public string? ManagerName { get; set; }
    }
}
