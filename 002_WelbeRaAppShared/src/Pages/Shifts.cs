/*
 * Blazor page at /shifts that lists a branch's shifts, shows totals, and lets a user start or end
 * a break on a shift or close it. The whole page is built by hand in BuildRenderTree from
 * MudBlazor components. OnInitializedAsync loads the currency symbol, sets both date filters to
 * today and calls LoadShifts, which fetches the current branch's shifts through IShiftClient into
 * the shifts list. Clicking a card stores that shift in selectedShift and opens a details dialog,
 * whose buttons call the break and close methods. Each of those methods sets isProcessing while it
 * awaits the client, then swaps the returned shift into both selectedShift and the list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Components;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Shifts;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

[Route("/shifts")]
[Layout(typeof(MainLayout))]
public class Shifts : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as the Icon value of the header's icon button. The two constants
    /// below are used the same way: the clock one for the header's Clock In/Out button and the
    /// empty-state icon, and the login one for the empty state's Clock In Now button.
    /// </summary>
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string ClockIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M11.99 2C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zM12 20c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/><path d=\"M12.5 7H11v6l5.25 3.15.75-1.23-4.5-2.67z\"/>";
    private const string LoginIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>";
    /// <summary>
    /// Raw CSS added on every render, after the dialogs. It defines the shift-card class that
    /// RenderShiftCards puts on each MudCard, giving it a pointer cursor and a small lift and
    /// shadow on hover.
    /// </summary>
    private const string ShiftCardStyle = "<style>\r\n    .shift-card {\r\n        cursor: pointer;\r\n        transition: transform 0.2s, box-shadow 0.2s;\r\n    }\r\n    .shift-card:hover {\r\n        transform: translateY(-2px);\r\n        box-shadow: 0 4px 12px rgba(0,0,0,0.15);\r\n    }\r\n</style>";

    /// <summary>
    /// The framework fills these properties before OnInitializedAsync runs; null! only silences
    /// nullable warnings until then. The currency service supplies the symbol that is put in front
    /// of every money value on the page.
    /// </summary>
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    /// <summary>
    /// Shows the outcome of break and close actions; load errors go to errorMessage and the alert
    /// instead.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    /// <summary>
    /// Every call returns a result with IsSuccess, Data and Errors. Each caller here checks both
    /// IsSuccess and a non-null Data before using the data.
    /// </summary>
    [Inject] private IShiftClient ShiftClient { get; set; } = null!;
    /// <summary>
    /// Supplies CurrentBranchId, which LoadShifts must be able to parse as a Guid before it sends
    /// any request.
    /// </summary>
    [Inject] private AuthService AuthService { get; set; } = null!;
    /// <summary>
    /// Used only by GoToClockIn.
    /// </summary>
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Starts true so the first render, before OnInitializedAsync finishes, shows the spinner
    /// instead of the empty state.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// True while a break or close call is awaiting the client. It disables the dialog action
    /// buttons, so a second click cannot start an overlapping call on the same shift.
    /// </summary>
    private bool isProcessing;
    /// <summary>
    /// Fallback symbol until CurrencyService answers in OnInitializedAsync.
    /// </summary>
    private string currencySymbol = "$";
    /// <summary>
    /// A non-empty value renders the error alert above the content. LoadShifts clears it at the
    /// start of every load.
    /// </summary>
    private string? errorMessage;

    /// <summary>
    /// Full list from the last successful load, newest first. The summary tiles read it directly,
    /// while the cards read the status-filtered view in filteredShifts.
    /// </summary>
    private List<ShiftDto> shifts = new();
    /// <summary>
    /// The shift shown in both dialogs. The action methods replace it with the server's returned
    /// copy after a successful call.
    /// </summary>
    private ShiftDto? selectedShift;
    /// <summary>
    /// Visibility flags bound to the two dialogs through Visible and VisibleChanged. The close
    /// dialog is opened from inside the details dialog, so both can be true at once.
    /// </summary>
    private bool showShiftDetails;
    private bool showCloseConfirm;
    /// <summary>
    /// Text typed in the close dialog. It is kept if closing fails and cleared only after a
    /// successful close.
    /// </summary>
    private string? closeNotes;

    // Filters
    private ShiftFilterStatus filterStatus = ShiftFilterStatus.All;
    /// <summary>
    /// The date range sent to the server. OnInitializedAsync and ClearFilters set both values to
    /// today; a null To Date is passed on as null.
    /// </summary>
    private DateTime? filterFromDate;
    private DateTime? filterToDate;

    // Dialog options
    private DialogOptions dialogOptions = new()
    {
        CloseOnEscapeKey = true,
        MaxWidth = MaxWidth.Small,
        FullWidth = true
    };

    /// <summary>
    /// Fixed top-level sequence numbers 0 to 9 keep each section in a stable position between
    /// renders, even when a branch is skipped; the diff relies on this. The error alert can appear
    /// together with the spinner, the cards or the empty state. Both dialogs are always emitted and
    /// are shown or hidden only through their flags.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderHeader(builder, 0);
        RenderFilters(builder, 1);

        if (!string.IsNullOrEmpty(errorMessage))
        {
            RenderError(builder, 2);
        }

        if (isLoading)
        {
            RenderLoading(builder, 3);
        }
        else if (filteredShifts.Any())
        {
            // Summary and cards appear only when the status filter leaves at least one shift. The
            // summary totals still count every loaded shift: with the Closed filter, for example,
            // the Active Shifts tile still counts the active ones.
            RenderSummary(builder, 4);
            RenderShiftCards(builder, 5);
        }
        else
        {
            RenderEmptyState(builder, 6);
        }

        // Emitted on every render even when hidden, so MudDialog sees each change to its Visible
        // parameter.
        RenderDetailsDialog(builder, 7);
        RenderCloseDialog(builder, 8);
        builder.AddMarkupContent(9, ShiftCardStyle);
    }

    /// <summary>
    /// Puts the title on the left and two actions on the right, using SpaceBetween. Refresh reloads
    /// with the current filters and is disabled while a load is running; the other button navigates
    /// to the clock page.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(4, "Class", "mb-3");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenElement(0, "div");
            AddText(header, 1, Typo.h5, "Shift Management");
            AddText(header, 2, Typo.body2, "View and manage employee shifts", Color.Secondary);
            header.CloseElement();

            header.OpenComponent<MudStack>(3);
            header.AddComponentParameter(4, "Row", true);
            header.AddComponentParameter(5, "Spacing", 2);
            header.AddComponentParameter(6, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudIconButton>(0);
                actions.AddComponentParameter(1, "Icon", RefreshIcon);
                actions.AddComponentParameter(2, "Color", Color.Primary);
                // Passing this as the receiver makes the component re-render after the handler,
                // and after the handler's task if it is async.
                actions.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadShifts));
                actions.AddComponentParameter(4, "Disabled", isLoading);
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(5);
                actions.AddComponentParameter(6, "Variant", Variant.Filled);
                actions.AddComponentParameter(7, "Color", Color.Primary);
                actions.AddComponentParameter(8, "StartIcon", ClockIcon);
                actions.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToClockIn));
                actions.AddComponentParameter(10, "ChildContent", TextFragment("Clock In/Out"));
                actions.CloseComponent();
            }));
            header.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds a status select and two date pickers in a grid, stacked on extra-small screens and
    /// three across from sm up (12, then 4, of 12 columns). A status change shows up at once,
    /// because filteredShifts reads filterStatus during render. Date changes take effect only when
    /// Apply Filters or Refresh calls LoadShifts.
    /// </summary>
    private void RenderFilters(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 1);
        builder.AddComponentParameter(2, "Class", "pa-3 mb-3");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(0);
            paper.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddComponentParameter(2, "sm", 4);
                grid.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudSelect<ShiftFilterStatus>>(0);
                    item.AddComponentParameter(1, "Label", "Status");
                    item.AddComponentParameter(2, "Variant", Variant.Outlined);
                    item.AddComponentParameter(3, "Dense", true);
                    item.AddComponentParameter(4, "Value", filterStatus);
                    // Only stores the new value; no request is made. The activeOnly flag that
                    // LoadShifts derives from this value reaches the server only on the next load.
                    item.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<ShiftFilterStatus>(this, value => filterStatus = value));
                    item.AddComponentParameter(6, "ChildContent", (RenderFragment)(options =>
                    {
                        AddSelectItem(options, 0, ShiftFilterStatus.All, "All Shifts");
                        AddSelectItem(options, 1, ShiftFilterStatus.Active, "Active Only");
                        AddSelectItem(options, 2, ShiftFilterStatus.OnBreak, "On Break");
                        AddSelectItem(options, 3, ShiftFilterStatus.Closed, "Closed");
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(4);
                grid.AddComponentParameter(5, "xs", 12);
                grid.AddComponentParameter(6, "sm", 4);
                grid.AddComponentParameter(7, "ChildContent", (RenderFragment)(item =>
                    AddDatePicker(item, 0, "From Date", filterFromDate, value => filterFromDate = value)));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(8);
                grid.AddComponentParameter(9, "xs", 12);
                grid.AddComponentParameter(10, "sm", 4);
                grid.AddComponentParameter(11, "ChildContent", (RenderFragment)(item =>
                    AddDatePicker(item, 0, "To Date", filterToDate, value => filterToDate = value)));
                grid.CloseComponent();
            }));
            paper.CloseComponent();

            // These sequence numbers carry on from the grid's 0 and 1, because both components
            // share the paper's fragment.
            paper.OpenComponent<MudStack>(2);
            paper.AddComponentParameter(3, "Row", true);
            paper.AddComponentParameter(4, "Justify", (Justify?)Justify.FlexEnd);
            paper.AddComponentParameter(5, "Class", "mt-2");
            paper.AddComponentParameter(6, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "Variant", Variant.Text);
                // Resets the fields but does not reload. The list changes on the next Apply
                // Filters or Refresh; only the status part shows at once through filteredShifts.
                actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearFilters));
                actions.AddComponentParameter(3, "ChildContent", TextFragment("Clear"));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(4);
                actions.AddComponentParameter(5, "Variant", Variant.Filled);
                actions.AddComponentParameter(6, "Color", Color.Primary);
                actions.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadShifts));
                actions.AddComponentParameter(8, "ChildContent", TextFragment("Apply Filters"));
                actions.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows errorMessage together with a Retry button that runs LoadShifts, which clears the
    /// message before trying again.
    /// </summary>
    private void RenderError(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudAlert>(0);
        builder.AddComponentParameter(1, "Severity", Severity.Error);
        builder.AddComponentParameter(2, "Class", "mb-3");
        builder.AddComponentParameter(3, "Dense", true);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(alert =>
        {
            alert.AddContent(0, errorMessage);
            alert.OpenComponent<MudButton>(1);
            alert.AddComponentParameter(2, "Variant", Variant.Text);
            alert.AddComponentParameter(3, "Color", Color.Error);
            alert.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadShifts));
            alert.AddComponentParameter(5, "Class", "ml-2");
            alert.AddComponentParameter(6, "Size", Size.Small);
            alert.AddComponentParameter(7, "ChildContent", TextFragment("Retry"));
            alert.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Centered indeterminate spinner in a 200px-high box. The method is static because it reads no
    /// component state.
    /// </summary>
    private static void RenderLoading(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-center align-center");
        builder.AddAttribute(2, "style", "height: 200px;");
        builder.OpenComponent<MudProgressCircular>(3);
        builder.AddComponentParameter(4, "Color", Color.Primary);
        builder.AddComponentParameter(5, "Indeterminate", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Four stat tiles built from the computed counts and sums over the whole shifts list. Total
    /// Sales uses format N0, so 1234.5 shows as 1,235 under an en-US culture; the cards and the
    /// details dialog use N2.
    /// </summary>
    private void RenderSummary(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 2);
        builder.AddComponentParameter(2, "Class", "mb-3");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(grid =>
        {
            AddStatCard(grid, 0, activeShiftCount.ToString(), Color.Success, "Active Shifts");
            AddStatCard(grid, 1, onBreakCount.ToString(), Color.Warning, "On Break");
            AddStatCard(grid, 2, currencySymbol + totalSales.ToString("N0"), Color.Primary, "Total Sales");
            AddStatCard(grid, 3, totalOrders.ToString(), Color.Secondary, "Total Orders");
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds one grid item per filtered shift: one, two or three per row depending on screen size
    /// (12, 6 or 4 columns). Every loop pass reuses the same sequence numbers with no key, so the
    /// diff matches cards by their position in the list.
    /// </summary>
    private void RenderShiftCards(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 2);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(grid =>
        {
            foreach (var shift in filteredShifts)
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddComponentParameter(2, "sm", 6);
                grid.AddComponentParameter(3, "md", 4);
                grid.AddComponentParameter(4, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(0);
                    item.AddComponentParameter(1, "Elevation", 2);
                    item.AddComponentParameter(2, "Class", "shift-card");
                    // Each lambda captures its own loop pass's shift, because a foreach variable
                    // is fresh for each pass, so every card opens its own shift.
                    item.AddComponentParameter(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewShiftDetails(shift)));
                    item.AddComponentParameter(4, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(0);
                        card.AddComponentParameter(1, "Class", "pa-3");
                        // ShiftCardContent returns a new fragment bound to this shift.
                        card.AddComponentParameter(2, "ChildContent", ShiftCardContent(shift));
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns the card body as a fragment. The top row holds the name and shift number with a
    /// status chip, followed by a divider, a two-column grid of four fields, and a break alert when
    /// it applies.
    /// </summary>
    private RenderFragment ShiftCardContent(ShiftDto shift) => content =>
    {
        content.OpenComponent<MudStack>(0);
        content.AddComponentParameter(1, "Row", true);
        content.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
        content.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Start);
        content.AddComponentParameter(4, "ChildContent", (RenderFragment)(top =>
        {
            top.OpenElement(0, "div");
            // A null name falls back to "Unknown Employee".
            AddText(top, 1, Typo.subtitle1, shift.EmployeeName ?? "Unknown Employee", cssClass: "font-weight-bold");
            AddText(top, 2, Typo.caption, $"Shift #{shift.ShiftNumber}", Color.Secondary);
            top.CloseElement();
            AddStatusChip(top, 3, shift.Status, shift.Status.ToString());
        }));
        content.CloseComponent();

        content.OpenComponent<MudDivider>(5);
        content.AddComponentParameter(6, "Class", "my-2");
        content.CloseComponent();

        content.OpenComponent<MudGrid>(7);
        content.AddComponentParameter(8, "Spacing", 0);
        content.AddComponentParameter(9, "ChildContent", (RenderFragment)(fields =>
        {
            // For closed shifts the second field shows the end time, and for any other status it
            // shows the worked hours, so WorkedHours 7.75 shows as "7h 45m". A closed shift with
            // no EndedAt passes null, which renders an empty value.
            var isClosed = shift.Status == ShiftStatus.Closed;
            // "h:mm tt" gives a 12-hour local time such as 2:05 PM. The AM/PM designator comes
            // from the current culture.
            AddField(fields, 0, "Started", shift.StartedAt.ToLocalTime().ToString("h:mm tt"));
            AddField(fields, 1, isClosed ? "Ended" : "Duration",
                isClosed ? shift.EndedAt?.ToLocalTime().ToString("h:mm tt") : FormatHours(shift.WorkedHours));
            AddField(fields, 2, "Sales", currencySymbol + shift.TotalSales.ToString("N2"), Color.Primary, "font-weight-medium");
            AddField(fields, 3, "Orders", shift.OrderCount.ToString());
        }));
        content.CloseComponent();

        // The alert needs both the OnBreak status and a BreakStartedAt value; an on-break shift
        // without a start time shows no alert.
        if (shift.Status == ShiftStatus.OnBreak && shift.BreakStartedAt.HasValue)
        {
            content.OpenComponent<MudAlert>(10);
            content.AddComponentParameter(11, "Severity", Severity.Warning);
            content.AddComponentParameter(12, "Dense", true);
            content.AddComponentParameter(13, "Class", "mt-2");
            content.AddComponentParameter(14, "Elevation", 0);
            content.AddComponentParameter(15, "ChildContent", TextFragment("On break since " + shift.BreakStartedAt.Value.ToLocalTime().ToString("h:mm tt")));
            content.CloseComponent();
        }
    };

    /// <summary>
    /// Shown when no load is running and the status filter leaves no shifts. It offers a button to
    /// the clock page.
    /// </summary>
    private void RenderEmptyState(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "pa-6 text-center");
        builder.AddComponentParameter(3, "Style", "background: transparent;");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudIcon>(0);
            paper.AddComponentParameter(1, "Icon", ClockIcon);
            paper.AddComponentParameter(2, "Size", Size.Large);
            paper.AddComponentParameter(3, "Color", Color.Secondary);
            paper.AddComponentParameter(4, "Style", "font-size: 4rem;");
            paper.CloseComponent();

            AddText(paper, 5, Typo.h6, "No shifts found", cssClass: "mt-3");

            // Any status other than All, or any set date, counts as filtered. Because init sets
            // both dates to today, the default state is filtered and shows the adjust-filters
            // text.
            var hasFilters = filterStatus != ShiftFilterStatus.All || filterFromDate.HasValue || filterToDate.HasValue;
            AddText(paper, 6, Typo.body2,
                hasFilters ? "Try adjusting your filters" : "Shifts will appear here once employees clock in",
                Color.Secondary, "mb-4");

            paper.OpenComponent<MudButton>(7);
            paper.AddComponentParameter(8, "Variant", Variant.Filled);
            paper.AddComponentParameter(9, "Color", Color.Primary);
            paper.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToClockIn));
            paper.AddComponentParameter(11, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudIcon>(0);
                button.AddComponentParameter(1, "Icon", LoginIcon);
                button.AddComponentParameter(2, "Class", "mr-2");
                button.CloseComponent();
                button.AddContent(3, "Clock In Now");
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Details dialog bound to showShiftDetails. With nothing selected, the title chip falls back
    /// to the Active color and the text "Unknown". The action row depends on status: closed shifts
    /// get only Close, on-break shifts also get End Break, and other open shifts get Start Break;
    /// every open shift also gets Close Shift.
    /// </summary>
    private void RenderDetailsDialog(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Options", dialogOptions);
        builder.AddComponentParameter(2, "Visible", showShiftDetails);
        // Keeps the flag in step when the dialog closes itself, for example on Escape, which
        // dialogOptions enables.
        builder.AddComponentParameter(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => showShiftDetails = value));
        builder.AddComponentParameter(4, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudStack>(0);
            title.AddComponentParameter(1, "Row", true);
            title.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
            title.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
            title.AddComponentParameter(4, "ChildContent", (RenderFragment)(row =>
            {
                AddText(row, 0, Typo.h6, "Shift Details");
                AddStatusChip(row, 1, selectedShift?.Status ?? ShiftStatus.Active, selectedShift?.Status.ToString() ?? "Unknown");
            }));
            title.CloseComponent();
        }));
        builder.AddComponentParameter(5, "DialogContent", (RenderFragment)(content =>
        {
            if (selectedShift != null)
            {
                // RenderShiftDetails is called only with a selected shift, so it can read every
                // field of the shift without null checks on the shift itself.
                RenderShiftDetails(content, 0, selectedShift);
            }
        }));
        builder.AddComponentParameter(6, "DialogActions", (RenderFragment)(actions =>
        {
            if (selectedShift != null && selectedShift.Status != ShiftStatus.Closed)
            {
                if (selectedShift.Status == ShiftStatus.OnBreak)
                {
                    actions.OpenComponent<MudButton>(0);
                    actions.AddComponentParameter(1, "Color", Color.Success);
                    actions.AddComponentParameter(2, "Variant", Variant.Filled);
                    actions.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, EndBreakForShift));
                    actions.AddComponentParameter(4, "Disabled", isProcessing);
                    actions.AddComponentParameter(5, "ChildContent", TextFragment("End Break"));
                    actions.CloseComponent();
                }
                else
                {
                    actions.OpenComponent<MudButton>(6);
                    actions.AddComponentParameter(7, "Color", Color.Warning);
                    actions.AddComponentParameter(8, "Variant", Variant.Outlined);
                    actions.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, StartBreakForShift));
                    actions.AddComponentParameter(10, "Disabled", isProcessing);
                    actions.AddComponentParameter(11, "ChildContent", TextFragment("Start Break"));
                    actions.CloseComponent();
                }

                actions.OpenComponent<MudButton>(12);
                actions.AddComponentParameter(13, "Color", Color.Error);
                actions.AddComponentParameter(14, "Variant", Variant.Filled);
                actions.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showCloseConfirm = true));
                // Close Shift is disabled while the shift is on break, so the break must be ended
                // first. The click only opens the confirm dialog; that dialog makes the actual
                // call.
                actions.AddComponentParameter(16, "Disabled", isProcessing || selectedShift.Status == ShiftStatus.OnBreak);
                actions.AddComponentParameter(17, "ChildContent", TextFragment("Close Shift"));
                actions.CloseComponent();
            }

            actions.OpenComponent<MudButton>(18);
            // Hides the dialog but leaves selectedShift set; the next card click overwrites it.
            actions.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showShiftDetails = false));
            actions.AddComponentParameter(20, "ChildContent", TextFragment("Close"));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders the details inside one region: a header paper, Timing and Performance grids, then
    /// optional Adjustments and Notes sections. Sequence numbers are fixed per branch, so a skipped
    /// section leaves a gap instead of shifting the frames after it.
    /// </summary>
    private void RenderShiftDetails(RenderTreeBuilder builder, int sequence, ShiftDto shift)
    {
        builder.OpenRegion(sequence);

        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 1);
        builder.AddComponentParameter(2, "Class", "pa-3 mb-3");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(0);
            paper.AddComponentParameter(1, "Row", true);
            paper.AddComponentParameter(2, "Spacing", 3);
            paper.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
            paper.AddComponentParameter(4, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudAvatar>(0);
                row.AddComponentParameter(1, "Color", Color.Primary);
                row.AddComponentParameter(2, "Size", Size.Large);
                // Shows the first character of the name in upper case, so a name starting with "k"
                // shows "K". A null name shows "?".
                row.AddComponentParameter(3, "ChildContent", TextFragment(shift.EmployeeName?.FirstOrDefault().ToString().ToUpper() ?? "?"));
                row.CloseComponent();

                row.OpenElement(4, "div");
                AddText(row, 5, Typo.h6, shift.EmployeeName ?? "Unknown Employee");
                AddText(row, 6, Typo.caption, $"Shift #{shift.ShiftNumber}", Color.Secondary);
                row.CloseElement();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        AddText(builder, 4, Typo.subtitle2, "Timing", cssClass: "mb-2");

        builder.OpenComponent<MudGrid>(5);
        builder.AddComponentParameter(6, "Spacing", 1);
        builder.AddComponentParameter(7, "Class", "mb-3");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(timing =>
        {
            AddField(timing, 0, "Started At", shift.StartedAt.ToLocalTime().ToString("MMM dd, h:mm tt"));
            // A null EndedAt shows as "Still Active", which covers on-break shifts too.
            AddField(timing, 1, "Ended At", shift.EndedAt?.ToLocalTime().ToString("MMM dd, h:mm tt") ?? "Still Active");
            AddField(timing, 2, "Hours Worked", FormatHours(shift.WorkedHours));
            // TotalBreakMinutes is shown as is with a " min" suffix, for example "30 min".
            AddField(timing, 3, "Break Time", $"{shift.TotalBreakMinutes} min");
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>(9);
        builder.AddComponentParameter(10, "Class", "my-2");
        builder.CloseComponent();

        AddText(builder, 11, Typo.subtitle2, "Performance", cssClass: "mb-2");

        builder.OpenComponent<MudGrid>(12);
        builder.AddComponentParameter(13, "Spacing", 1);
        builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(performance =>
        {
            // Zero orders give "0.00" instead of dividing by zero. For example, sales of 250.00
            // over 4 orders give 62.50.
            var averageOrder = shift.OrderCount > 0 ? (shift.TotalSales / shift.OrderCount).ToString("N2") : "0.00";
            // The palette name picks the CSS variable for the tile's background, so "primary"
            // becomes var(--mud-palette-primary-lighten).
            AddPerformanceTile(performance, 0, currencySymbol + shift.TotalSales.ToString("N2"), Color.Primary, "primary", "Total Sales");
            AddPerformanceTile(performance, 1, shift.OrderCount.ToString(), Color.Secondary, "secondary", "Orders");
            AddPerformanceTile(performance, 2, currencySymbol + shift.TotalTips.ToString("N2"), Color.Success, "success", "Tips");
            AddPerformanceTile(performance, 3, currencySymbol + averageOrder, Color.Info, "info", "Avg Order");
        }));
        builder.CloseComponent();

        // Shown only if there is at least one void or discount. Within it, each field appears only
        // for a nonzero count, so a shift with discounts but no voids gets a single field in slot
        // 1.
        if (shift.VoidCount > 0 || shift.DiscountCount > 0)
        {
            builder.OpenComponent<MudDivider>(15);
            builder.AddComponentParameter(16, "Class", "my-2");
            builder.CloseComponent();

            AddText(builder, 17, Typo.subtitle2, "Adjustments", cssClass: "mb-2");

            builder.OpenComponent<MudGrid>(18);
            builder.AddComponentParameter(19, "Spacing", 1);
            builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(adjustments =>
            {
                if (shift.VoidCount > 0)
                {
                    // Three voids totaling 12.5 show as "3 ($12.50)" with the fallback symbol.
                    AddField(adjustments, 0, "Voids", $"{shift.VoidCount} ({currencySymbol}{shift.VoidAmount.ToString("N2")})", Color.Warning);
                }
                if (shift.DiscountCount > 0)
                {
                    AddField(adjustments, 1, "Discounts", $"{shift.DiscountCount} ({currencySymbol}{shift.DiscountAmount.ToString("N2")})", Color.Info);
                }
            }));
            builder.CloseComponent();
        }

        // Needs at least one of the two notes; each line below appears only when its own note is
        // non-empty.
        if (!string.IsNullOrEmpty(shift.Notes) || !string.IsNullOrEmpty(shift.CloseNotes))
        {
            builder.OpenComponent<MudDivider>(21);
            builder.AddComponentParameter(22, "Class", "my-2");
            builder.CloseComponent();

            AddText(builder, 23, Typo.subtitle2, "Notes", cssClass: "mb-2");

            if (!string.IsNullOrEmpty(shift.Notes))
            {
                builder.OpenComponent<MudText>(24);
                builder.AddComponentParameter(25, "Typo", Typo.body2);
                builder.AddComponentParameter(26, "Class", "mb-1");
                builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(text =>
                {
                    // Only the bold label is markup. The note itself goes through AddContent, so
                    // it is rendered as text, with any HTML in it encoded.
                    text.AddMarkupContent(0, "<strong>Opening:</strong> ");
                    text.AddContent(1, shift.Notes);
                }));
                builder.CloseComponent();
            }

            if (!string.IsNullOrEmpty(shift.CloseNotes))
            {
                builder.OpenComponent<MudText>(28);
                builder.AddComponentParameter(29, "Typo", Typo.body2);
                builder.AddComponentParameter(30, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddMarkupContent(0, "<strong>Closing:</strong> ");
                    text.AddContent(1, shift.CloseNotes);
                }));
                builder.CloseComponent();
            }
        }

        builder.CloseRegion();
    }

    /// <summary>
    /// Confirm dialog bound to showCloseConfirm; it shares the same DialogOptions instance as the
    /// details dialog. The question joins in the selected employee's name, so a null name leaves a
    /// blank before the question mark. While isProcessing is true, the confirm button is disabled
    /// and shows a small spinner.
    /// </summary>
    private void RenderCloseDialog(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Options", dialogOptions);
        builder.AddComponentParameter(2, "Visible", showCloseConfirm);
        builder.AddComponentParameter(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => showCloseConfirm = value));
        builder.AddComponentParameter(4, "TitleContent", (RenderFragment)(title => AddText(title, 0, Typo.h6, "Close Shift")));
        builder.AddComponentParameter(5, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(0);
            content.AddComponentParameter(1, "Class", "mb-3");
            content.AddComponentParameter(2, "ChildContent", TextFragment("Are you sure you want to close this shift for " + selectedShift?.EmployeeName + "?"));
            content.CloseComponent();

            content.OpenComponent<MudTextField<string>>(3);
            content.AddComponentParameter(4, "Label", "Closing Notes (optional)");
            content.AddComponentParameter(5, "Variant", Variant.Outlined);
            content.AddComponentParameter(6, "Lines", 2);
            content.AddComponentParameter(7, "FullWidth", true);
            content.AddComponentParameter(8, "Value", closeNotes);
            // Writes each edit back into closeNotes, which CloseShiftFromDialog reads when
            // building the request.
            content.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => closeNotes = value));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(6, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            // Cancel hides only this dialog. The details dialog stays open, and closeNotes keeps
            // its text for a later attempt.
            actions.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showCloseConfirm = false));
            actions.AddComponentParameter(2, "ChildContent", TextFragment("Cancel"));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(3);
            actions.AddComponentParameter(4, "Color", Color.Error);
            actions.AddComponentParameter(5, "Variant", Variant.Filled);
            actions.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseShiftFromDialog));
            actions.AddComponentParameter(7, "Disabled", isProcessing);
            actions.AddComponentParameter(8, "ChildContent", (RenderFragment)(button =>
            {
                if (isProcessing)
                {
                    button.OpenComponent<MudProgressCircular>(0);
                    button.AddComponentParameter(1, "Size", Size.Small);
                    button.AddComponentParameter(2, "Indeterminate", true);
                    button.AddComponentParameter(3, "Class", "mr-2");
                    button.CloseComponent();
                }
                button.AddContent(4, "Close Shift");
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a string as a plain-text fragment. It is reused for button, chip and alert labels
    /// throughout the page.
    /// </summary>
    private static RenderFragment TextFragment(string? text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Wraps a MudText in its own region so callers can pass any sequence. Color and class are
    /// added only when given, so MudText's own defaults apply otherwise. The skipped parameters
    /// keep their fixed slots 2 and 3, which keeps the ChildContent frame aligned between renders.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, string? text, Color? color = null, string? cssClass = null)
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
        builder.AddComponentParameter(4, "ChildContent", TextFragment(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Half-width grid item (xs 6) with a secondary caption label above a body2 value. Four calls
    /// fill two rows, and a null value renders an empty line.
    /// </summary>
    private static void AddField(RenderTreeBuilder builder, int sequence, string label, string? value, Color? valueColor = null, string? valueClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            AddText(item, 0, Typo.caption, label, Color.Secondary);
            AddText(item, 1, Typo.body2, value, valueColor, valueClass);
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Two tiles per row on the smallest screens and four per row from sm up (xs 6, sm 3). The
    /// value appears in h4 with the given color, above a caption label.
    /// </summary>
    private static void AddStatCard(RenderTreeBuilder builder, int sequence, string value, Color color, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddComponentParameter(2, "sm", 3);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudPaper>(0);
            item.AddComponentParameter(1, "Elevation", 1);
            item.AddComponentParameter(2, "Class", "pa-3 text-center");
            item.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
            {
                AddText(paper, 0, Typo.h4, value, color);
                AddText(paper, 1, Typo.caption, label);
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Half-width tile with a tinted background. The palette string has to name a MudBlazor palette
    /// color, because it is put straight into a CSS variable name.
    /// </summary>
    private static void AddPerformanceTile(RenderTreeBuilder builder, int sequence, string value, Color color, string palette, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudPaper>(0);
            item.AddComponentParameter(1, "Elevation", 0);
            item.AddComponentParameter(2, "Class", "pa-2 text-center");
            item.AddComponentParameter(3, "Style", $"background-color: var(--mud-palette-{palette}-lighten);");
            item.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
            {
                AddText(paper, 0, Typo.h6, value, color);
                AddText(paper, 1, Typo.caption, label);
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Small chip colored by GetStatusColor. The text is passed separately, so the details dialog
    /// can show "Unknown" with the Active color when nothing is selected.
    /// </summary>
    private void AddStatusChip(RenderTreeBuilder builder, int sequence, ShiftStatus status, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Size", (Size?)Size.Small);
        builder.AddComponentParameter(2, "Color", (Color?)GetStatusColor(status));
        builder.AddComponentParameter(3, "ChildContent", TextFragment(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// One option of the status select, carrying the enum value that MudSelect writes back through
    /// ValueChanged.
    /// </summary>
    private static void AddSelectItem(RenderTreeBuilder builder, int sequence, ShiftFilterStatus value, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSelectItem<ShiftFilterStatus>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ChildContent", TextFragment(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Outlined date picker that displays dates as yyyy-MM-dd. DateChanged calls the supplied
    /// setter, which only updates the field; nothing is fetched until LoadShifts runs.
    /// </summary>
    private void AddDatePicker(RenderTreeBuilder builder, int sequence, string label, DateTime? date, Action<DateTime?> onChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudDatePicker>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Dense", true);
        builder.AddComponentParameter(4, "DateFormat", "yyyy-MM-dd");
        builder.AddComponentParameter(5, "Date", date);
        builder.AddComponentParameter(6, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, onChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The currency symbol is loaded first, so the first data render already has it. The dates are
    /// set to today before LoadShifts reads them.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        // Set default filter to today
        filterFromDate = DateTime.Today;
        filterToDate = DateTime.Today;
        await LoadShifts();
    }

    private async Task LoadShifts()
    {
        // This render, before any await, shows the spinner and removes any old error.
        isLoading = true;
        errorMessage = null;
        StateHasChanged();

        var branchId = AuthService.CurrentBranchId;
        // The branch must be a non-empty Guid string. Otherwise the error is shown and no request
        // is made, and the previous list stays in place.
        if (string.IsNullOrEmpty(branchId) || !Guid.TryParse(branchId, out var branchGuid))
        {
            errorMessage = "Branch not configured";
            isLoading = false;
            StateHasChanged();
            return;
        }

        // The upper bound is the day after To Date, so picking a single day D sends D to D+1 and
        // covers all of D when the pickers hold midnight values, as DateTime.Today does. Only the
        // Active filter reaches the server, as a flag; OnBreak and Closed are applied on the
        // client by filteredShifts.
        var result = await ShiftClient.GetByBranchAsync(
            branchGuid,
            filterFromDate,
            filterToDate?.AddDays(1),
            filterStatus == ShiftFilterStatus.Active);

        if (result.IsSuccess && result.Data != null)
        {
            // Sorted by start time, newest first; the cards appear in this order.
            shifts = result.Data.OrderByDescending(s => s.StartedAt).ToList();
        }
        else
        {
            // On failure the first error, or a generic message, is shown, and shifts keeps the
            // list from the previous load.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load shifts";
        }

        isLoading = false;
        StateHasChanged();
    }

    /// <summary>
    /// Restores the defaults that OnInitializedAsync sets.
    /// </summary>
    private void ClearFilters()
    {
        filterStatus = ShiftFilterStatus.All;
        filterFromDate = DateTime.Today;
        filterToDate = DateTime.Today;
    }

    /// <summary>
    /// Stores the card's own shift object, the same instance held in shifts, until an action
    /// replaces it.
    /// </summary>
    private void ViewShiftDetails(ShiftDto shift)
    {
        selectedShift = shift;
        showShiftDetails = true;
    }

    /// <summary>
    /// Used by all three action methods. If nothing is selected the method returns. Otherwise it
    /// sets isProcessing and renders so the buttons disable, calls the client, swaps the returned
    /// shift into selectedShift and the list on success, and reports through the snackbar. The
    /// finally block always clears isProcessing, so the buttons come back after failures and
    /// exceptions too.
    /// </summary>
    private async Task StartBreakForShift()
    {
        if (selectedShift == null) return;

        isProcessing = true;
        StateHasChanged();

        try
        {
            var result = await ShiftClient.StartBreakAsync(selectedShift.Id);

            if (result.IsSuccess && result.Data != null)
            {
                selectedShift = result.Data;
                UpdateShiftInList(result.Data);
                Snackbar.Add("Break started", Severity.Info);
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to start break", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            // An exception from the client is caught and shown, and the shift and list stay
            // unchanged.
            Snackbar.Add($"Could not start the break: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Same flow as StartBreakForShift, but it calls EndBreakAsync. After success the dialog's
    /// buttons are rebuilt from the returned shift's status.
    /// </summary>
    private async Task EndBreakForShift()
    {
        if (selectedShift == null) return;

        isProcessing = true;
        StateHasChanged();

        try
        {
            var result = await ShiftClient.EndBreakAsync(selectedShift.Id);

            if (result.IsSuccess && result.Data != null)
            {
                selectedShift = result.Data;
                UpdateShiftInList(result.Data);
                Snackbar.Add("Break ended", Severity.Success);
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to end break", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Could not end the break: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sends closeNotes, which may be null, in a CloseShiftDto. On success it hides both dialogs
    /// and clears the notes. On failure both dialogs stay open with the notes intact, so the user
    /// can retry.
    /// </summary>
    private async Task CloseShiftFromDialog()
    {
        if (selectedShift == null) return;

        isProcessing = true;
        StateHasChanged();

        try
        {
            var closeDto = new CloseShiftDto { CloseNotes = closeNotes };
            var result = await ShiftClient.CloseShiftAsync(selectedShift.Id, closeDto);

            if (result.IsSuccess && result.Data != null)
            {
                selectedShift = result.Data;
                UpdateShiftInList(result.Data);
                // selectedShift has just been replaced by result.Data, so the message uses the
                // name the server returned.
                Snackbar.Add($"Shift closed for {selectedShift.EmployeeName}", Severity.Success);
                showCloseConfirm = false;
                showShiftDetails = false;
                closeNotes = null;
            }
            else
            {
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to close shift", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Could not close the shift: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Replaces the shift with the same Id in place, keeping its position in the sorted list. If no
    /// shift has that Id, the list is left unchanged.
    /// </summary>
    private void UpdateShiftInList(ShiftDto updatedShift)
    {
        var index = shifts.FindIndex(s => s.Id == updatedShift.Id);
        if (index >= 0)
        {
            shifts[index] = updatedShift;
        }
    }

    /// <summary>
    /// Navigates to /shift/clock; both the header button and the empty-state button use it.
    /// </summary>
    private void GoToClockIn()
    {
        Navigation.NavigateTo("/shift/clock");
    }

    // Computed properties
    private int activeShiftCount => shifts.Count(s => s.Status == ShiftStatus.Active);
    /// <summary>
    /// These values are recomputed on every access, over the whole unfiltered list, on each render
    /// of the summary.
    /// </summary>
    private int onBreakCount => shifts.Count(s => s.Status == ShiftStatus.OnBreak);
    private decimal totalSales => shifts.Sum(s => s.TotalSales);
    private int totalOrders => shifts.Sum(s => s.OrderCount);

    /// <summary>
    /// Applies the status filter at render time without another request: All keeps every shift, and
    /// any other value keeps only shifts with the matching ShiftStatus. The query is lazy, so
    /// BuildRenderTree's Any check and the card loop each run it again.
    /// </summary>
    private IEnumerable<ShiftDto> filteredShifts => shifts.Where(s =>
        filterStatus == ShiftFilterStatus.All ||
        (filterStatus == ShiftFilterStatus.Active && s.Status == ShiftStatus.Active) ||
        (filterStatus == ShiftFilterStatus.OnBreak && s.Status == ShiftStatus.OnBreak) ||
        (filterStatus == ShiftFilterStatus.Closed && s.Status == ShiftStatus.Closed));

    // Helpers
    private Color GetStatusColor(ShiftStatus status) => status switch
    {
        ShiftStatus.Active => Color.Success,
        ShiftStatus.OnBreak => Color.Warning,
        ShiftStatus.Closed => Color.Default,
        _ => Color.Default
    };

    /// <summary>
    /// Truncates rather than rounds: 7.75 gives "7h 45m", and 1.999 gives "1h 59m".
    /// </summary>
    private string FormatHours(double hours)
    {
        var h = (int)hours;
        // The fractional hour times 60 is cut to whole minutes, so 0.999 of an hour gives 59.
        var m = (int)((hours - h) * 60);
        return $"{h}h {m}m";
    }

    /// <summary>
    /// Nested in the page and used only by the status select. Active, OnBreak and Closed each match
    /// the ShiftStatus value of the same name, and All disables the status filter.
    /// </summary>
    public enum ShiftFilterStatus
    {
        All,
        Active,
        OnBreak,
        Closed
    }
}
