/*
 * Renders a permission-gated page for kitchen printing options: a hub connection status with a
 * Connect button, an auto-print switch, a kitchen display switch, a per-order-source selection,
 * and a list of the branch's active kitchen printers with test printing. On initialization it
 * parses the current branch id and runs three loads in parallel: auto-print state from the
 * auto-print service, kitchen printers from the printer client, and display settings from the
 * branch settings client. It then connects the kitchen hub if auto-print is on. The two switch
 * handlers write the new value into a field first and then persist it, negating the field back
 * when saving fails. The render tree is built by hand in BuildRenderTree and small helper methods,
 * all reading the same state fields.
 */
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.App.Shared.Services.SignalR;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Printing;
using WelbeRa.Shared.Models.POS.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Kitchen Settings page - Configure auto-printing, SignalR, and order sources.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/kitchen-settings")]
public class KitchenSettings : ComponentBase
{
    #region Services

    /// <summary>
    /// Used only to log warnings when the hub auto-connect or the display settings load fails;
    /// other failures go to the snackbar or to errorMessage.
    /// </summary>
    [Inject]
    private ILogger<KitchenSettings> Logger { get; set; } = null!;

    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IPrinterService PrinterService { get; set; } = null!;

    /// <summary>
    /// Supplies the test page content, sized by the printer's paper width, for TestPrintAsync.
    /// </summary>
    [Inject]
    private ReceiptService ReceiptService { get; set; } = null!;

    /// <summary>
    /// Its CurrentBranchId string is parsed as a Guid both at initialization and on every printer
    /// load; an empty or unparsable value leaves the branch unknown.
    /// </summary>
    [Inject]
    private AuthService AuthService { get; set; } = null!;

    /// <summary>
    /// Reads and writes the branch-level kitchen display flag; both calls need a branch id, so they
    /// are skipped while branchId is null.
    /// </summary>
    [Inject]
    private IBranchPosSettingsClient BranchSettingsClient { get; set; } = null!;

    /// <summary>
    /// Queried for printers of the kitchen type in the current branch.
    /// </summary>
    [Inject]
    private IPrinterClient PrinterClient { get; set; } = null!;

    /// <summary>
    /// Its IsConnected flag is read on each render to colour the status chip and to show or hide
    /// the Connect button.
    /// </summary>
    [Inject]
    private IKitchenHubService KitchenHubService { get; set; } = null!;

    /// <summary>
    /// Holds the auto-print switch and the enabled order sources; the page reads IsEnabled
    /// synchronously but loads and saves sources asynchronously.
    /// </summary>
    [Inject]
    private IKitchenAutoPrintService AutoPrintService { get; set; } = null!;

    #endregion

    #region State

    /// <summary>
    /// True until all three initial loads finish; it drives the top progress bar and disables the
    /// printer refresh button. Manual refreshes do not set it again.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Set for the duration of a manual hub connection attempt, so the Connect button is disabled
    /// and reads Connecting...
    /// </summary>
    private bool isConnecting;
    /// <summary>
    /// Shown as an error alert whenever it is non-empty. It is written by the catch blocks of
    /// LoadSettingsAsync and LoadPrintersAsync, and if both fail the one that finishes last wins.
    /// </summary>
    private string? errorMessage;

    // KDS Settings from server
    private bool isKdsLoading = true;
    /// <summary>
    /// Defaults to true, which is what the switch shows when the load throws or the server returns
    /// no data.
    /// </summary>
    private bool kdsEnabled = true;
    /// <summary>
    /// Parsed once in OnInitializedAsync. A null value disables the display switch and makes both
    /// display setting methods return early.
    /// </summary>
    private Guid? branchId;

    // Auto-print settings (loaded from API)
    private bool autoPrintEnabled;
    /// <summary>
    /// Sources whose orders should auto-print. The loaded list replaces it, and ToggleSource then
    /// mutates it in place before saving it whole.
    /// </summary>
    private List<OrderSource> enabledSources = [];
    /// <summary>
    /// Holds only the active kitchen printers of the current branch. It is left unchanged when the
    /// branch is unknown or the request fails.
    /// </summary>
    private List<PrinterDto> kitchenPrinters = [];

    // All order sources
    private readonly List<OrderSource> allOrderSources =
    [
        OrderSource.Pos,
        OrderSource.PhoneOrder,
        OrderSource.OnlineWebsite,
        OrderSource.OnlineMobile,
        OrderSource.Kiosk,
        OrderSource.ThirdParty
    ];

    #endregion

    #region Rendering

    /// <summary>
    /// Everything is passed as the ChildContent of PermissionGate, together with a permission key
    /// and a page name, so the header, alerts and cards all sit inside that component.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals per position, as Blazor's diffing expects; each
        // nested RenderFragment writes to its own builder, so its numbers are separate from the
        // outer ones.
        builder.OpenComponent<PermissionGate>(0);
        builder.AddComponentParameter(1, "Permission", "POS.Kitchen.ViewTickets");
        builder.AddComponentParameter(2, "PageName", "Kitchen Settings");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            RenderHeader(content);

            // The progress bar and the error alert are independent checks, so both can show at
            // once during loading.
            if (isLoading)
            {
                content.OpenComponent<MudProgressLinear>(4);
                content.AddComponentParameter(5, "Indeterminate", true);
                content.AddComponentParameter(6, "Color", Color.Primary);
                content.AddComponentParameter(7, "Class", "mb-4");
                content.CloseComponent();
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                content.OpenComponent<MudAlert>(8);
                content.AddComponentParameter(9, "Severity", Severity.Error);
                content.AddComponentParameter(10, "Class", "mb-4");
                content.AddComponentParameter(11, "ChildContent", TextFragment(errorMessage));
                content.CloseComponent();
            }

            // The cards render even while loading, showing the defaults until the loads complete.
            RenderSettingsCard(content);
            RenderPrintersCard(content);
            RenderHelpPanel(content);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Back arrow plus title and subtitle in one row; the arrow calls GoBack, which always
    /// navigates to the settings route.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(20);
        builder.AddComponentParameter(21, "Row", true);
        builder.AddComponentParameter(22, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(23, "Spacing", 2);
        builder.AddComponentParameter(24, "Class", "mb-4");
        builder.AddComponentParameter(25, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIconButton>(26);
            header.AddComponentParameter(27, "Icon", Icons.Material.Filled.ArrowBack);
            header.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            header.AddComponentParameter(29, "Size", Size.Large);
            header.CloseComponent();

            header.OpenElement(30, "div");
            RenderText(header, Typo.h5, "Kitchen Auto-Print Settings");
            RenderText(header, Typo.body2, "Configure auto-print and SignalR settings", Color.Secondary);
            header.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Stacks the four settings rows in a fixed order with a divider between each pair; the
    /// dividers get distinct sequence numbers 48 to 50 because they share one builder.
    /// </summary>
    private void RenderSettingsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(40);
        builder.AddComponentParameter(41, "Class", "mb-4");
        builder.AddComponentParameter(42, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(43);
            card.AddComponentParameter(44, "ChildContent", (RenderFragment)(cardContent =>
            {
                cardContent.OpenComponent<MudStack>(45);
                cardContent.AddComponentParameter(46, "Spacing", 4);
                cardContent.AddComponentParameter(47, "ChildContent", (RenderFragment)(stack =>
                {
                    RenderSignalRRow(stack);
                    RenderDivider(stack, 48);
                    RenderAutoPrintRow(stack);
                    RenderDivider(stack, 49);
                    RenderKdsRow(stack);
                    RenderDivider(stack, 50);
                    RenderOrderSources(stack);
                }));
                cardContent.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Reflects the hub state as read at render time; the chip and button update whenever the page
    /// re-renders.
    /// </summary>
    private void RenderSignalRRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(60);
        builder.AddComponentParameter(61, "Row", true);
        builder.AddComponentParameter(62, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(63, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(64, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenElement(65, "div");
            RenderText(row, Typo.subtitle1, "SignalR Connection");
            RenderText(row, Typo.caption, "Required for real-time kitchen ticket updates", Color.Secondary);
            row.CloseElement();

            row.OpenComponent<MudStack>(66);
            row.AddComponentParameter(67, "Row", true);
            row.AddComponentParameter(68, "Spacing", 2);
            row.AddComponentParameter(69, "AlignItems", AlignItems.Center);
            row.AddComponentParameter(70, "ChildContent", (RenderFragment)(status =>
            {
                status.OpenComponent<MudChip<string>>(71);
                status.AddComponentParameter(72, "Color", KitchenHubService.IsConnected ? Color.Success : Color.Error);
                status.AddComponentParameter(73, "Size", Size.Small);
                status.AddComponentParameter(74, "Variant", Variant.Filled);
                status.AddComponentParameter(75, "ChildContent", TextFragment(KitchenHubService.IsConnected ? "Connected" : "Disconnected"));
                status.CloseComponent();

                // The Connect button exists only while the hub reports it is disconnected.
                if (!KitchenHubService.IsConnected)
                {
                    status.OpenComponent<MudButton>(76);
                    status.AddComponentParameter(77, "Variant", Variant.Outlined);
                    status.AddComponentParameter(78, "Size", Size.Small);
                    status.AddComponentParameter(79, "Color", Color.Primary);
                    status.AddComponentParameter(80, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ConnectSignalRAsync));
                    status.AddComponentParameter(81, "Disabled", isConnecting);
                    status.AddComponentParameter(82, "ChildContent", TextFragment(isConnecting ? "Connecting..." : "Connect"));
                    status.CloseComponent();
                }
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the label and the auto-print switch bound to autoPrintEnabled.
    /// </summary>
    private void RenderAutoPrintRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(90);
        builder.AddComponentParameter(91, "Row", true);
        builder.AddComponentParameter(92, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(93, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(94, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenElement(95, "div");
            RenderText(row, Typo.subtitle1, "Auto-Print Kitchen Tickets");
            RenderText(row, Typo.caption, "Automatically print tickets when orders are sent to kitchen", Color.Secondary);
            row.CloseElement();

            row.OpenComponent<MudSwitch<bool>>(96);
            row.AddComponentParameter(97, "Color", Color.Primary);
            row.AddComponentParameter(98, "Value", autoPrintEnabled);
            // The handler assigns the new value before persisting, so OnAutoPrintToggle saves the
            // new state and can flip it back on failure. Example: switching on sets
            // autoPrintEnabled to true; if SetAutoPrintEnabledAsync throws, it becomes false
            // again.
            row.AddComponentParameter(99, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Func<bool, Task>(async value =>
            {
                autoPrintEnabled = value;
                await OnAutoPrintToggle();
            })));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderKdsRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(110);
        builder.AddComponentParameter(111, "Row", true);
        builder.AddComponentParameter(112, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(113, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(114, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenElement(115, "div");
            RenderText(row, Typo.subtitle1, "Kitchen Display Screen (KDS)");
            RenderText(row, Typo.caption, "Show orders on the kitchen display after being sent to kitchen", Color.Secondary);
            row.CloseElement();

            // The spinner shows until LoadKdsSettingsAsync finishes, including when it returns
            // early because there is no branch.
            if (isKdsLoading)
            {
                row.OpenComponent<MudProgressCircular>(116);
                row.AddComponentParameter(117, "Size", Size.Small);
                row.AddComponentParameter(118, "Indeterminate", true);
                row.CloseComponent();
            }
            else
            {
                row.OpenComponent<MudSwitch<bool>>(119);
                row.AddComponentParameter(120, "Color", Color.Primary);
                // Without a branch id the stored flag cannot be read or written, so the switch is
                // shown but locked.
                row.AddComponentParameter(121, "Disabled", !branchId.HasValue);
                row.AddComponentParameter(122, "Value", kdsEnabled);
                // Uses the same assign-then-persist pattern as auto-print; OnKdsToggle negates
                // kdsEnabled when the update fails or throws.
                row.AddComponentParameter(123, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Func<bool, Task>(async value =>
                {
                    kdsEnabled = value;
                    await OnKdsToggle();
                })));
                row.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one chip per entry of allOrderSources, in that list's order, filled with a check
    /// icon when the source is in enabledSources.
    /// </summary>
    private void RenderOrderSources(RenderTreeBuilder builder)
    {
        builder.OpenElement(130, "div");
        RenderText(builder, Typo.subtitle1, "Auto-Print Order Sources", cssClass: "mb-2");
        RenderText(builder, Typo.caption, "Select which order sources should trigger automatic printing", Color.Secondary, "mb-3");

        builder.OpenComponent<MudStack>(131);
        builder.AddComponentParameter(132, "Row", true);
        builder.AddComponentParameter(133, "Wrap", Wrap.Wrap);
        builder.AddComponentParameter(134, "Spacing", 2);
        builder.AddComponentParameter(135, "ChildContent", (RenderFragment)(chips =>
        {
            foreach (var source in allOrderSources)
            {
                var isSelected = enabledSources.Contains(source);

                chips.OpenComponent<MudChip<string>>(136);
                chips.AddComponentParameter(137, "Color", isSelected ? Color.Primary : Color.Default);
                chips.AddComponentParameter(138, "Variant", isSelected ? Variant.Filled : Variant.Outlined);
                // The foreach variable is captured per iteration, so each chip toggles its own
                // source; a click saves the whole list.
                chips.AddComponentParameter(139, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => ToggleSource(source))));
                // Chips are disabled while auto-print is off, but they still show the stored
                // selection.
                chips.AddComponentParameter(140, "Disabled", !autoPrintEnabled);
                chips.AddComponentParameter(141, "Icon", isSelected ? Icons.Material.Filled.Check : null);
                chips.AddComponentParameter(142, "ChildContent", TextFragment(GetSourceDisplayName(source)));
                chips.CloseComponent();
            }
        }));
        builder.CloseComponent();

        if (!autoPrintEnabled)
        {
            RenderText(builder, Typo.caption, "Enable auto-print to configure order sources", Color.Secondary, "mt-2");
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The refresh action calls LoadPrintersAsync directly; it is disabled only during the initial
    /// load.
    /// </summary>
    private void RenderPrintersCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(160);
        builder.AddComponentParameter(161, "Class", "mb-4");
        builder.AddComponentParameter(162, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(163);
            card.AddComponentParameter(164, "CardHeaderContent", (RenderFragment)(header =>
            {
                RenderText(header, Typo.h6, "Kitchen Printers");
                RenderText(header, Typo.caption, "Printers configured for kitchen stations", Color.Secondary);
            }));
            card.AddComponentParameter(165, "CardHeaderActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudIconButton>(166);
                actions.AddComponentParameter(167, "Icon", Icons.Material.Filled.Refresh);
                actions.AddComponentParameter(168, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadPrintersAsync));
                actions.AddComponentParameter(169, "Disabled", isLoading);
                actions.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<MudCardContent>(170);
            card.AddComponentParameter(171, "ChildContent", (RenderFragment)(cardContent =>
            {
                // An empty list shows the info alert instead, which is also what appears when no
                // branch id is known.
                if (kitchenPrinters.Any())
                {
                    cardContent.OpenComponent<MudList<PrinterDto>>(172);
                    cardContent.AddComponentParameter(173, "Dense", true);
                    cardContent.AddComponentParameter(174, "ChildContent", (RenderFragment)(list =>
                    {
                        foreach (var printer in kitchenPrinters)
                        {
                            list.OpenComponent<MudListItem<PrinterDto>>(175);
                            // The foreach variable is captured per iteration, so each item renders
                            // and test-prints its own printer.
                            list.AddComponentParameter(176, "ChildContent", (RenderFragment)(item => RenderPrinterItem(item, printer)));
                            list.CloseComponent();
                        }
                    }));
                    cardContent.CloseComponent();
                }
                else
                {
                    cardContent.OpenComponent<MudAlert>(177);
                    cardContent.AddComponentParameter(178, "Severity", Severity.Info);
                    cardContent.AddComponentParameter(179, "ChildContent", TextFragment(
                        "No kitchen printers configured. Configure printers in the Printer Settings and assign them to kitchen stations."));
                    cardContent.CloseComponent();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The details line reads like "Station: Grill | Network (A:9100)". A missing station shows Not
    /// assigned, and an unknown connection type leaves only a trailing space after the type.
    /// </summary>
    private void RenderPrinterItem(RenderTreeBuilder builder, PrinterDto printer)
    {
        builder.OpenComponent<MudStack>(190);
        builder.AddComponentParameter(191, "Row", true);
        builder.AddComponentParameter(192, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(193, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(194, "Style", "width: 100%;");
        builder.AddComponentParameter(195, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenElement(196, "div");
            RenderText(row, Typo.body1, printer.Name);

            row.OpenComponent<MudText>(197);
            row.AddComponentParameter(198, "Typo", Typo.caption);
            row.AddComponentParameter(199, "Color", Color.Secondary);
            row.AddComponentParameter(200, "ChildContent", (RenderFragment)(details =>
            {
                details.AddContent(201, "Station: ");
                details.AddContent(202, printer.KitchenStationName ?? "Not assigned");
                details.AddContent(203, " | ");
                details.AddContent(204, printer.ConnectionType);
                details.AddContent(205, " ");
                details.AddContent(206, GetConnectionInfo(printer));
            }));
            row.CloseComponent();
            row.CloseElement();

            row.OpenComponent<MudStack>(207);
            row.AddComponentParameter(208, "Row", true);
            row.AddComponentParameter(209, "Spacing", 1);
            row.AddComponentParameter(210, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudChip<string>>(211);
                actions.AddComponentParameter(212, "Size", Size.Small);
                // Green Active chip or default Inactive chip, taken from the printer's IsActive
                // flag.
                actions.AddComponentParameter(213, "Color", printer.IsActive ? Color.Success : Color.Default);
                actions.AddComponentParameter(214, "Variant", Variant.Text);
                actions.AddComponentParameter(215, "ChildContent", TextFragment(printer.IsActive ? "Active" : "Inactive"));
                actions.CloseComponent();

                actions.OpenComponent<MudIconButton>(216);
                actions.AddComponentParameter(217, "Icon", Icons.Material.Filled.Print);
                actions.AddComponentParameter(218, "Size", Size.Small);
                // The test print button hands this printer to TestPrintAsync, which reports the
                // outcome through the snackbar.
                actions.AddComponentParameter(219, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => TestPrintAsync(printer))));
                actions.AddComponentParameter(220, "Title", "Test Print");
                actions.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders static explanatory content; the bold headings and the source table are raw markup
    /// strings rather than components.
    /// </summary>
    private void RenderHelpPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudExpansionPanels>(240);
        builder.AddComponentParameter(241, "ChildContent", (RenderFragment)(panels =>
        {
            panels.OpenComponent<MudExpansionPanel>(242);
            panels.AddComponentParameter(243, "Text", "How It Works");
            panels.AddComponentParameter(244, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<MudText>(245);
                panel.AddComponentParameter(246, "Typo", Typo.body2);
                panel.AddComponentParameter(247, "Class", "mb-2");
                panel.AddComponentParameter(248, "ChildContent", (RenderFragment)(text =>
                    text.AddMarkupContent(0, "<strong>Real-Time Kitchen Printing:</strong>")));
                panel.CloseComponent();

                panel.OpenComponent<MudList<string>>(249);
                panel.AddComponentParameter(250, "Dense", true);
                panel.AddComponentParameter(251, "ChildContent", (RenderFragment)(list =>
                {
                    RenderHelpItem(list, "When an order is sent to the kitchen from any device (POS, web, mobile), it is broadcast via SignalR.");
                    RenderHelpItem(list, "If auto-print is enabled and the order source is selected, the ticket prints automatically to the assigned kitchen printer.");
                    RenderHelpItem(list, "Tickets are routed to the correct printer based on kitchen station assignment.");
                }));
                panel.CloseComponent();

                panel.OpenComponent<MudText>(252);
                panel.AddComponentParameter(253, "Typo", Typo.body2);
                panel.AddComponentParameter(254, "Class", "mt-3 mb-2");
                panel.AddComponentParameter(255, "ChildContent", (RenderFragment)(text =>
                    text.AddMarkupContent(0, "<strong>Order Sources:</strong>")));
                panel.CloseComponent();

                panel.OpenComponent<MudSimpleTable>(256);
                panel.AddComponentParameter(257, "Dense", true);
                panel.AddComponentParameter(258, "Elevation", 0);
                panel.AddComponentParameter(259, "ChildContent", (RenderFragment)(table =>
                    table.AddMarkupContent(0,
                        "<tbody>" +
                        "<tr><td><strong>POS</strong></td><td>Orders from in-store POS terminals</td></tr>" +
                        "<tr><td><strong>Phone</strong></td><td>Orders from call center / phone orders</td></tr>" +
                        "<tr><td><strong>Online</strong></td><td>Orders from website ordering</td></tr>" +
                        "<tr><td><strong>Mobile</strong></td><td>Orders from mobile app</td></tr>" +
                        "<tr><td><strong>Kiosk</strong></td><td>Orders from self-service kiosks</td></tr>" +
                        "<tr><td><strong>Third Party</strong></td><td>Orders from delivery platforms (Talabat, etc.)</td></tr>" +
                        "</tbody>")));
                panel.CloseComponent();
            }));
            panels.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one dense list line with a check-circle icon and plain text.
    /// </summary>
    private static void RenderHelpItem(RenderTreeBuilder builder, string text)
    {
        builder.OpenComponent<MudListItem<string>>(0);
        builder.AddComponentParameter(1, "Icon", Icons.Material.Filled.CheckCircle);
        builder.AddComponentParameter(2, "ChildContent", TextFragment(text));
        builder.CloseComponent();
    }

    /// <summary>
    /// Takes the sequence from the caller, so dividers placed in the same builder stay
    /// distinguishable.
    /// </summary>
    private static void RenderDivider(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<MudDivider>(sequence);
        builder.CloseComponent();
    }

    /// <summary>
    /// Color and class are added only when given, leaving MudText's own defaults otherwise. Each
    /// parameter keeps a fixed sequence (1 to 4) whether or not the optional ones are present.
    /// </summary>
    private static void RenderText(RenderTreeBuilder builder, Typo typo, string? text, Color? color = null, string? cssClass = null)
    {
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
        builder.AddComponentParameter(4, "ChildContent", TextFragment(text));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a possibly null string as a fragment so it can serve as the ChildContent of MudBlazor
    /// components.
    /// </summary>
    private static RenderFragment TextFragment(string? text) => builder => builder.AddContent(0, text);

    #endregion

    #region Lifecycle

    /// <summary>
    /// The branch id must be parsed before the loads start, because LoadKdsSettingsAsync reads the
    /// field.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Try to get branch ID
        if (!string.IsNullOrEmpty(AuthService.CurrentBranchId) &&
            Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId))
        {
            branchId = parsedBranchId;
        }

        // The three loads run concurrently and each catches its own exceptions, so WhenAll does
        // not throw from them; isLoading flips only after all of them finish.
        await Task.WhenAll(
            LoadSettingsAsync(),
            LoadPrintersAsync(),
            LoadKdsSettingsAsync()
        );
        isLoading = false;

        // Auto-connect SignalR if auto-print is enabled
        if (autoPrintEnabled && !KitchenHubService.IsConnected)
        {
            // Runs only after the loads because it depends on autoPrintEnabled from
            // LoadSettingsAsync. A failure is only logged, leaving the Connect button available
            // for a manual retry.
            try
            {
                await KitchenHubService.ConnectAsync();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Failed to connect to SignalR hub on initialization");
            }
        }
    }

    /// <summary>
    /// Load KDS settings from server.
    /// </summary>
    private async Task LoadKdsSettingsAsync()
    {
        // The early return still clears isKdsLoading, so the switch replaces the spinner even
        // without a branch.
        if (!branchId.HasValue)
        {
            isKdsLoading = false;
            return;
        }

        try
        {
            var result = await BranchSettingsClient.GetKdsSettingsAsync(branchId.Value);
            // On a failed result or null data the default value stays, and no message is shown.
            if (result.IsSuccess && result.Data != null)
            {
                kdsEnabled = result.Data.EnableKitchenDisplay;
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Failed to load KDS settings");
        }
        finally
        {
            // Clears the spinner on success, on an unsuccessful result and on an exception alike.
            isKdsLoading = false;
        }
    }

    /// <summary>
    /// Handle KDS toggle.
    /// </summary>
    private async Task OnKdsToggle()
    {
        // Without a branch nothing is sent, and kdsEnabled keeps the value the switch just wrote.
        if (!branchId.HasValue) return;

        try
        {
            var request = new UpdateKdsSettingsRequest { EnableKitchenDisplay = kdsEnabled };
            var result = await BranchSettingsClient.UpdateKdsSettingsAsync(branchId.Value, request);

            if (result.IsSuccess)
            {
                Snackbar.Add(kdsEnabled ? "Kitchen display enabled" : "Kitchen display disabled", Severity.Success);
            }
            else
            {
                Snackbar.Add("Failed to update kitchen display setting", Severity.Error);
                // The switch already set kdsEnabled to the requested value, so negating it
                // restores the previous one.
                kdsEnabled = !kdsEnabled; // Revert
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Failed to update setting: {ex.Message}", Severity.Error);
            kdsEnabled = !kdsEnabled; // Revert
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Always navigates to the fixed settings route, not to the previous history entry.
    /// </summary>
    private void GoBack()
    {
        Navigation.NavigateTo("/settings");
    }

    /// <summary>
    /// StateHasChanged before the await renders the disabled Connecting... button while the attempt
    /// runs; the finally re-renders so the chip and button match IsConnected afterwards.
    /// </summary>
    private async Task ConnectSignalRAsync()
    {
        isConnecting = true;
        StateHasChanged();

        try
        {
            await KitchenHubService.ConnectAsync();
            Snackbar.Add("Connected to SignalR hub", Severity.Success);
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Failed to connect: {ex.Message}", Severity.Error);
        }
        finally
        {
            isConnecting = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Load auto-print settings from the auto-print service.
    /// </summary>
    private async Task LoadSettingsAsync()
    {
        try
        {
            // IsEnabled is read before the await, so the switch state is set even if loading the
            // sources throws.
            autoPrintEnabled = AutoPrintService.IsEnabled;
            enabledSources = await AutoPrintService.GetEnabledOrderSourcesAsync();
        }
        catch (Exception ex)
        {
            errorMessage = $"Failed to load settings: {ex.Message}";
        }
    }

    /// <summary>
    /// Load printers from server API.
    /// </summary>
    private async Task LoadPrintersAsync()
    {
        try
        {
            // Parses the branch id again into a local that shadows the field, so a refresh uses
            // AuthService's current value.
            Guid? branchId = null;
            if (!string.IsNullOrEmpty(AuthService.CurrentBranchId) &&
                Guid.TryParse(AuthService.CurrentBranchId, out var parsedBranchId))
            {
                branchId = parsedBranchId;
            }

            if (branchId.HasValue)
            {
                var result = await PrinterClient.GetByTypeAsync(PrinterType.Kitchen, branchId.Value);
                if (result.IsSuccess && result.Data != null)
                {
                    // Inactive printers are dropped here; on a failed result or null data the
                    // previous list stays.
                    kitchenPrinters = result.Data.Where(p => p.IsActive).ToList();
                }
            }
        }
        catch (Exception ex)
        {
            errorMessage = $"Failed to load printers: {ex.Message}";
        }
    }

    /// <summary>
    /// Saves the value the switch handler already wrote and negates the field back on an exception.
    /// It does not connect or disconnect the hub.
    /// </summary>
    private async Task OnAutoPrintToggle()
    {
        try
        {
            await AutoPrintService.SetAutoPrintEnabledAsync(autoPrintEnabled);
            Snackbar.Add(autoPrintEnabled ? "Auto-print enabled" : "Auto-print disabled", Severity.Success);
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Failed to update setting: {ex.Message}", Severity.Error);
            autoPrintEnabled = !autoPrintEnabled;
        }
    }

    /// <summary>
    /// Flips one source's membership in enabledSources and saves the entire list. Example: with
    /// [Pos, Kiosk], clicking Kiosk saves [Pos], and clicking PhoneOrder instead saves [Pos, Kiosk,
    /// PhoneOrder]. A failed save shows an error, and StateHasChanged then redraws the chips from
    /// the list.
    /// </summary>
    private async Task ToggleSource(OrderSource source)
    {
        if (enabledSources.Contains(source))
        {
            enabledSources.Remove(source);
        }
        else
        {
            enabledSources.Add(source);
        }

        try
        {
            await AutoPrintService.SetEnabledOrderSourcesAsync(enabledSources);
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Failed to update sources: {ex.Message}", Severity.Error);
        }

        StateHasChanged();
    }

    /// <summary>
    /// Chooses the transport from ConnectionType, compared case-insensitively through ToLower.
    /// Network needs an IP and uses Port or 9100; bluetooth needs an address; anything else falls
    /// back to the local printer name. Example: "Network" with no IpAddress but a LocalPrinterName
    /// prints locally, and with none of the three set it reports an invalid configuration without
    /// printing.
    /// </summary>
    private async Task TestPrintAsync(PrinterDto printer)
    {
        try
        {
            // The test page is generated from the printer's paper width before a transport is
            // chosen.
            var testContent = ReceiptService.GenerateTestPage(printer.PaperWidth);

            PrintResult result;
            if (printer.ConnectionType?.ToLower() == "network" && !string.IsNullOrEmpty(printer.IpAddress))
            {
                result = await PrinterService.PrintToNetworkAsync(printer.IpAddress, printer.Port ?? 9100, testContent);
            }
            else if (printer.ConnectionType?.ToLower() == "bluetooth" && !string.IsNullOrEmpty(printer.BluetoothAddress))
            {
                result = await PrinterService.PrintToBluetoothAsync(printer.BluetoothAddress, testContent);
            }
            else if (!string.IsNullOrEmpty(printer.LocalPrinterName))
            {
                result = await PrinterService.PrintToLocalAsync(printer.LocalPrinterName, testContent);
            }
            else
            {
                Snackbar.Add("Invalid printer configuration", Severity.Error);
                return;
            }

            // Failures returned in the result are shown with their message; exceptions thrown by
            // the service are caught below.
            if (result.Success)
            {
                Snackbar.Add($"Test print sent to {printer.Name}", Severity.Success);
            }
            else
            {
                Snackbar.Add($"Print failed: {result.ErrorMessage}", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Print error: {ex.Message}", Severity.Error);
        }
    }

    /// <summary>
    /// Unlisted enum values fall back to their enum name.
    /// </summary>
    private string GetSourceDisplayName(OrderSource source)
    {
        return source switch
        {
            OrderSource.Pos => "POS",
            OrderSource.PhoneOrder => "Phone/Call Center",
            OrderSource.OnlineWebsite => "Online",
            OrderSource.OnlineMobile => "Mobile App",
            OrderSource.Kiosk => "Kiosk",
            OrderSource.ThirdParty => "Third Party",
            _ => source.ToString()
        };
    }

    /// <summary>
    /// Uses the same case-insensitive matching and 9100 default port as TestPrintAsync. For
    /// example, "usb" and "Local" both show the local printer name in parentheses, and a null or
    /// unknown type yields an empty string.
    /// </summary>
    private string GetConnectionInfo(PrinterDto printer)
    {
        return printer.ConnectionType?.ToLower() switch
        {
            "network" => $"({printer.IpAddress}:{printer.Port ?? 9100})",
            "bluetooth" => $"({printer.BluetoothAddress})",
            "usb" or "local" => $"({printer.LocalPrinterName})",
            _ => ""
        };
    }

    #endregion
}
