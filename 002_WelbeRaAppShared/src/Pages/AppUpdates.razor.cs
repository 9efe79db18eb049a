/*
 * Builds a settings page, by hand with a RenderTreeBuilder, that checks for, downloads and
 * installs an app update through IAppUpdateService. A private phase field gates every button and,
 * together with pendingVersion, picks which body the card shows. CheckAsync moves from Idle to
 * Checking, and on UpdateAvailable hands straight on to DownloadAsync, which streams percent
 * progress into the view and returns to Idle, setting pendingVersion when the download succeeds.
 * Once pendingVersion is set, the card offers a button that runs ApplyAsync, which asks the
 * service to install and restart. OnInitialized seeds pendingVersion from the service, so a
 * version that is already downloaded is offered as soon as the page opens.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(Components.MainLayout))]
[Route("/settings/updates")]
public class AppUpdates : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IAppUpdateService UpdateService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Idle is the only phase in which CheckAsync or ApplyAsync will start work; every other phase
    /// makes both return at once.
    /// </summary>
    private enum UpdatePhase { Idle, Checking, Downloading, Installing }

    private UpdatePhase phase = UpdatePhase.Idle;
    /// <summary>
    /// Shown as the caption under "Check for updates", which appears only in the last branch of
    /// BuildCardBody; each outcome of a check or download overwrites it.
    /// </summary>
    private string statusMessage = "Tap to check the server for a newer version.";
    /// <summary>
    /// When non-null, the card switches to the install offer. It is set in OnInitialized and after
    /// a successful download, and nothing on this page clears it.
    /// </summary>
    private string? pendingVersion;
    /// <summary>
    /// Set only while DownloadAsync runs, and cleared in its finally block.
    /// </summary>
    private string? downloadingVersion;
    /// <summary>
    /// A value of 0 means no progress has been reported yet; the bar then renders as striped and
    /// indeterminate instead of showing a fill.
    /// </summary>
    private int downloadPercent;

    /// <summary>
    /// Sequence numbers are literal constants, and each one is used once in this file. Blazor's
    /// diff matches frames across renders by these numbers, so they must stay fixed and never be
    /// computed at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Header: back button and page title.
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(3, "Spacing", 2);
        builder.AddComponentParameter(4, "Class", "mb-4 mt-3");
        // ChildContent takes a RenderFragment lambda, and the nested builder writes the frames
        // that MudStack renders inside itself.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIconButton>(6);
            header.AddComponentParameter(7, "Icon", Icons.Material.Filled.ArrowBack);
            // Creating the callback with this as the receiver makes the component re-render after
            // the handler runs.
            header.AddComponentParameter(8, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateTo("/settings")));
            header.CloseComponent();

            header.OpenComponent<MudText>(10);
            header.AddComponentParameter(11, "Typo", Typo.h5);
            header.AddAttribute(12, "ChildContent", (RenderFragment)(title => title.AddContent(13, "Software Update")));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(15);
        builder.AddComponentParameter(16, "Elevation", 1);
        builder.AddComponentParameter(17, "Class", "pa-2");
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(19);
            card.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudStack>(21);
                content.AddComponentParameter(22, "Spacing", 3);
                // BuildCardBody is passed as a method group, so it runs again on every render of
                // the card and reads the current phase fields each time.
                content.AddAttribute(23, "ChildContent", (RenderFragment)BuildCardBody);
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Always renders the current-version row and a divider, then exactly one of four branches in
    /// priority order: unsupported notice, download progress, install offer, check row. Because
    /// IsSupported is tested first, an unsupported build never shows a button, even with
    /// pendingVersion set. Because Downloading is tested before pendingVersion, progress stays
    /// visible even when an earlier version is already pending.
    /// </summary>
    private void BuildCardBody(RenderTreeBuilder body)
    {
        // Current version row.
        body.OpenComponent<MudStack>(24);
        body.AddComponentParameter(25, "Row", true);
        body.AddComponentParameter(26, "Justify", Justify.SpaceBetween);
        body.AddComponentParameter(27, "AlignItems", AlignItems.Center);
        body.AddAttribute(28, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenElement(29, "div");
            row.OpenComponent<MudText>(30);
            row.AddComponentParameter(31, "Typo", Typo.body1);
            row.AddComponentParameter(32, "Class", "font-weight-medium");
            row.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, "Current version")));
            row.CloseComponent();
            row.OpenComponent<MudText>(36);
            row.AddComponentParameter(37, "Typo", Typo.caption);
            row.AddComponentParameter(38, "Color", Color.Secondary);
            row.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, "The version installed on this terminal")));
            row.CloseComponent();
            row.CloseElement();

            row.OpenComponent<MudChip<string>>(42);
            row.AddComponentParameter(43, "Color", Color.Default);
            row.AddComponentParameter(44, "Size", Size.Medium);
            // CurrentVersion is read from the service on every render, not cached in a field.
            row.AddAttribute(45, "ChildContent", (RenderFragment)(chip => chip.AddContent(46, UpdateService.CurrentVersion)));
            row.CloseComponent();
        }));
        body.CloseComponent();

        body.OpenComponent<MudDivider>(48);
        body.CloseComponent();

        if (!UpdateService.IsSupported)
        {
            body.OpenComponent<MudAlert>(49);
            body.AddComponentParameter(50, "Severity", Severity.Info);
            body.AddComponentParameter(51, "Variant", Variant.Outlined);
            body.AddAttribute(52, "ChildContent", (RenderFragment)(alert => alert.AddContent(53,
                "Automatic updates aren't available on this build. They activate once the app is installed from the official installer.")));
            body.CloseComponent();
        }
        else if (phase == UpdatePhase.Downloading)
        {
            body.OpenComponent<MudStack>(54);
            body.AddComponentParameter(55, "Spacing", 2);
            body.AddAttribute(56, "ChildContent", (RenderFragment)(download =>
            {
                download.OpenComponent<MudStack>(57);
                download.AddComponentParameter(58, "Row", true);
                download.AddComponentParameter(59, "Justify", Justify.SpaceBetween);
                download.AddComponentParameter(60, "AlignItems", AlignItems.Center);
                download.AddAttribute(61, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenElement(62, "div");
                    row.OpenComponent<MudText>(63);
                    row.AddComponentParameter(64, "Typo", Typo.body1);
                    row.AddComponentParameter(65, "Class", "font-weight-medium");
                    row.AddAttribute(66, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(67, "Downloading update ");
                        // downloadingVersion may be null, in which case only "Downloading update "
                        // is rendered.
                        text.AddContent(68, downloadingVersion);
                    }));
                    row.CloseComponent();
                    row.OpenComponent<MudText>(70);
                    row.AddComponentParameter(71, "Typo", Typo.caption);
                    row.AddComponentParameter(72, "Color", Color.Secondary);
                    row.AddAttribute(73, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(74, "Keep the app open — you can carry on working while this finishes.")));
                    row.CloseComponent();
                    row.CloseElement();

                    row.OpenComponent<MudText>(76);
                    row.AddComponentParameter(77, "Typo", Typo.body1);
                    row.AddComponentParameter(78, "Class", "font-weight-medium");
                    row.AddAttribute(79, "ChildContent", (RenderFragment)(text =>
                    {
                        // The int is rendered as its text followed by a separate "%" frame, so a
                        // value of 42 displays as "42%".
                        text.AddContent(80, downloadPercent);
                        text.AddContent(81, "%");
                    }));
                    row.CloseComponent();
                }));
                download.CloseComponent();

                download.OpenComponent<MudProgressLinear>(83);
                download.AddComponentParameter(84, "Color", Color.Primary);
                download.AddComponentParameter(85, "Size", Size.Large);
                download.AddComponentParameter(86, "Rounded", true);
                // From the first non-zero report onward, the bar drops its stripes and
                // indeterminate animation and fills according to Value.
                download.AddComponentParameter(87, "Striped", downloadPercent == 0);
                download.AddComponentParameter(88, "Indeterminate", downloadPercent == 0);
                download.AddComponentParameter(89, "Value", (double)downloadPercent);
                download.CloseComponent();
            }));
            body.CloseComponent();
        }
        else if (pendingVersion != null)
        {
            body.OpenComponent<MudAlert>(90);
            body.AddComponentParameter(91, "Severity", Severity.Success);
            body.AddComponentParameter(92, "Variant", Variant.Outlined);
            body.AddAttribute(93, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(94, "Update ");
                alert.OpenElement(95, "b");
                alert.AddContent(96, pendingVersion);
                alert.CloseElement();
                alert.AddContent(97, " has been downloaded and is ready to install. Restart when convenient — this will close the app briefly.");
            }));
            body.CloseComponent();

            body.OpenComponent<MudButton>(99);
            body.AddComponentParameter(100, "Variant", Variant.Filled);
            body.AddComponentParameter(101, "Color", Color.Primary);
            body.AddComponentParameter(102, "StartIcon", Icons.Material.Filled.RestartAlt);
            body.AddComponentParameter(103, "FullWidth", true);
            // Disabling the button while Installing stops a second click; ApplyAsync also rejects
            // any phase other than Idle.
            body.AddComponentParameter(104, "Disabled", phase == UpdatePhase.Installing);
            body.AddComponentParameter(105, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyAsync));
            body.AddAttribute(106, "ChildContent", (RenderFragment)(button => button.AddContent(107, "Restart & install now")));
            body.CloseComponent();
        }
        else
        {
            body.OpenComponent<MudStack>(108);
            body.AddComponentParameter(109, "Row", true);
            body.AddComponentParameter(110, "Justify", Justify.SpaceBetween);
            body.AddComponentParameter(111, "AlignItems", AlignItems.Center);
            body.AddAttribute(112, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenElement(113, "div");
                row.OpenComponent<MudText>(114);
                row.AddComponentParameter(115, "Typo", Typo.body1);
                row.AddComponentParameter(116, "Class", "font-weight-medium");
                row.AddAttribute(117, "ChildContent", (RenderFragment)(text => text.AddContent(118, "Check for updates")));
                row.CloseComponent();
                row.OpenComponent<MudText>(120);
                row.AddComponentParameter(121, "Typo", Typo.caption);
                row.AddComponentParameter(122, "Color", Color.Secondary);
                row.AddAttribute(123, "ChildContent", (RenderFragment)(text => text.AddContent(124, statusMessage)));
                row.CloseComponent();
                row.CloseElement();

                row.OpenComponent<MudButton>(126);
                row.AddComponentParameter(127, "Variant", Variant.Outlined);
                row.AddComponentParameter(128, "Color", Color.Primary);
                row.AddComponentParameter(129, "StartIcon", Icons.Material.Filled.Refresh);
                // The button is disabled in every phase except Idle; during Checking, for example,
                // it shows the spinner but cannot be clicked.
                row.AddComponentParameter(130, "Disabled", phase != UpdatePhase.Idle);
                row.AddComponentParameter(131, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckAsync));
                row.AddAttribute(132, "ChildContent", (RenderFragment)(button =>
                {
                    // The spinner and the "Checking…" label appear only while phase is Checking;
                    // otherwise the plain label is shown.
                    if (phase == UpdatePhase.Checking)
                    {
                        button.OpenComponent<MudProgressCircular>(133);
                        button.AddComponentParameter(134, "Size", Size.Small);
                        button.AddComponentParameter(135, "Indeterminate", true);
                        button.AddComponentParameter(136, "Class", "mr-2");
                        button.CloseComponent();
                        // AddMarkupContent inserts raw HTML. The strings here are fixed literals.
                        button.AddMarkupContent(138, "<span>Checking…</span>");
                    }
                    else
                    {
                        button.AddMarkupContent(139, "<span>Check now</span>");
                    }
                }));
                row.CloseComponent();
            }));
            body.CloseComponent();
        }
    }

    /// <summary>
    /// Runs once, before the first render, so the first render already knows whether to show the
    /// install offer.
    /// </summary>
    protected override void OnInitialized()
    {
        // Offer the version the background worker already downloaded (if any).
        pendingVersion = UpdateService.PendingVersion;
    }

    private async Task CheckAsync()
    {
        // The button is already disabled outside Idle, but this guard also rejects clicks that
        // were queued before the disabled state rendered.
        if (phase != UpdatePhase.Idle) return;

        phase = UpdatePhase.Checking;
        statusMessage = "Checking for updates…";
        // Rendering before the await makes the spinner and the "Checking…" text visible while the
        // service call is in flight.
        StateHasChanged();

        UpdateCheckResult result;
        try
        {
            // An exception thrown by the service is handled here, separately from the Failed
            // status handled below; both produce the same status message.
            result = await UpdateService.CheckForUpdateAsync();
        }
        catch (Exception ex)
        {
            phase = UpdatePhase.Idle;
            statusMessage = "Couldn't check for updates. Try again later.";
            Snackbar.Add($"Update check failed: {ex.Message}", Severity.Error);
            StateHasChanged();
            return;
        }

        // UpdateAvailable returns early, because DownloadAsync resets phase to Idle itself. Every
        // other listed status falls through to the reset at the end.
        switch (result.Status)
        {
            case UpdateStatus.UpdateAvailable:
                // Phase stays Checking until DownloadAsync switches it to Downloading, so clicks
                // remain rejected throughout the handoff.
                await DownloadAsync(result.AvailableVersion);
                return;

            case UpdateStatus.UpToDate:
                statusMessage = "You're on the latest version.";
                Snackbar.Add("You're on the latest version.", Severity.Info);
                break;

            case UpdateStatus.NotSupported:
                // Only the caption changes for NotSupported; no snackbar is shown.
                statusMessage = "Automatic updates aren't available on this build.";
                break;

            case UpdateStatus.AlreadyRunning:
                statusMessage = "A check is already running in the background.";
                Snackbar.Add("Already checking for updates — hang tight.", Severity.Info);
                break;

            case UpdateStatus.Failed:
                statusMessage = "Couldn't check for updates. Try again later.";
                Snackbar.Add($"Update check failed: {result.Error}", Severity.Error);
                break;
        }

        // Reached for each status except UpdateAvailable, re-enabling the check button.
        phase = UpdatePhase.Idle;
        StateHasChanged();
    }

    /// <summary>
    /// Downloads the given version, streaming progress into the UI, then offers the restart.
    /// </summary>
    private async Task DownloadAsync(string? version)
    {
        // These fields are set before the render so the progress branch has its version text and
        // starts at an indeterminate 0%.
        downloadingVersion = version;
        downloadPercent = 0;
        phase = UpdatePhase.Downloading;
        // If version is null, the interpolation produces "Update  found — downloading…".
        Snackbar.Add($"Update {version} found — downloading…", Severity.Info);
        StateHasChanged();

        // Progress<int> posts each report to the SynchronizationContext captured when it is
        // constructed. InvokeAsync then runs the field update and render on the component's
        // dispatcher.
        var progress = new Progress<int>(percent =>
        {
            // Repeated values are skipped; reports of 5, 5, 6 trigger two renders, not three.
            if (percent == downloadPercent) return;
            // The returned task is discarded, so the progress callback does not wait for the
            // render to finish.
            _ = InvokeAsync(() =>
            {
                downloadPercent = percent;
                StateHasChanged();
            });
        });

        try
        {
            var result = await UpdateService.DownloadUpdateAsync(progress);
            switch (result.Status)
            {
                case DownloadStatus.Downloaded:
                    // The version returned by the download is preferred; the service's
                    // PendingVersion is used when it is null. A non-null value makes the card show
                    // the install offer after the finally block sets phase back to Idle.
                    pendingVersion = result.Version ?? UpdateService.PendingVersion;
                    Snackbar.Add($"Update {pendingVersion} downloaded and ready to install.", Severity.Success);
                    break;

                case DownloadStatus.AlreadyRunning:
                    statusMessage = "A download is already running in the background.";
                    Snackbar.Add("Already downloading — hang tight.", Severity.Info);
                    break;

                // Both statuses share a single message and show no snackbar.
                case DownloadStatus.NothingToDownload:
                case DownloadStatus.NotSupported:
                    statusMessage = "Nothing to download right now.";
                    break;

                case DownloadStatus.Failed:
                    statusMessage = "Couldn't download the update. Try again later.";
                    Snackbar.Add($"Download failed: {result.Error}", Severity.Error);
                    break;
            }
        }
        catch (Exception ex)
        {
            statusMessage = "Couldn't download the update. Try again later.";
            Snackbar.Add($"Download failed: {ex.Message}", Severity.Error);
        }
        finally
        {
            // The finally block runs on every outcome, including an exception, so the progress
            // view always closes and the check or install controls return.
            downloadingVersion = null;
            phase = UpdatePhase.Idle;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Only reachable from the install button, which renders only when pendingVersion is set and
    /// IsSupported is true.
    /// </summary>
    private async Task ApplyAsync()
    {
        if (phase != UpdatePhase.Idle) return;
        // Installing disables the install button before the await, so it cannot be clicked twice
        // while the service call is pending.
        phase = UpdatePhase.Installing;
        StateHasChanged();

        try
        {
            await UpdateService.ApplyUpdatesAndRestartAsync();
            // The app restarts here — this point is usually never reached.
        }
        catch (Exception ex)
        {
            // On failure the phase goes back to Idle, which re-enables the install button so the
            // user can retry.
            phase = UpdatePhase.Idle;
            Snackbar.Add($"Failed to install update: {ex.Message}", Severity.Error);
            StateHasChanged();
        }
    }
}
