/// <summary>
/// OPTION SET 4: INSIGHTS & ANALYTICS - Employee Performance
/// 
/// Comprehensive employee performance metrics and KPIs:
/// - Sales, Orders, Average check
/// - Hours worked, Sales per hour
/// - Voids and adjustments
/// - Ranking and comparisons
/// </summary>

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Charts;
using WelbeRa.Shared.Models.POS.Reports;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Models;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Sdk.Interfaces;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Renders a staff performance report page. It fetches per-employee sales figures for the current
/// branch over a chosen date range, then shows totals, a top performer banner, a ranked card per
/// employee and a details dialog. OnInitializedAsync loads the currency symbol and then calls
/// LoadData, which turns the selected preset into startDate and endDate, checks the branch id, and
/// stores either the report in performanceData or a message in errorMessage. BuildRenderTree is
/// written by hand rather than in Razor markup, and it chooses which sections to draw from
/// isLoading, errorMessage and performanceData. Ranks, ratings and summary totals are recomputed
/// from performanceData.Staff on every render. The static Add* helpers wrap MudBlazor components
/// and reserve fixed sequence offsets, so sibling calls must be spaced apart.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/reports/employee-performance")]
public class EmployeePerformance : ComponentBase
{
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IShiftClient ShiftClient { get; set; } = null!;
    [Inject] private IPosReportClient ReportClient { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    #region State

    /// <summary>
    /// Set true before the fetch and false after it. While true it shows the spinner, disables the
    /// refresh and Load Report buttons, and hides the report sections.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// When this is non-empty, the error alert is shown above whatever else renders. LoadData
    /// clears it at the start of each load.
    /// </summary>
    private string? errorMessage;
    /// <summary>
    /// Placeholder symbol shown until OnInitializedAsync replaces it with CurrencyService's value.
    /// Every Money fragment and void line reads this field at render time.
    /// </summary>
    private string currencySymbol = "$";

    /// <summary>
    /// Nullable because the date pickers bind DateTime?. LoadData uses today for a null start and
    /// tomorrow for a null end. Unless the preset is Custom, ApplyDatePreset overwrites both before
    /// every fetch.
    /// </summary>
    private DateTime? startDate = DateTime.Today;
    private DateTime? endDate = DateTime.Today;

    /// <summary>
    /// Holds the last successful report. It is not cleared when a later load fails, so the earlier
    /// figures stay on screen under the error alert.
    /// </summary>
    private StaffPerformanceReportDto? performanceData;
    /// <summary>
    /// Set by clicking a card. The dialog reads it for its title, its details and the View Shifts
    /// link, and it keeps its value after the dialog closes.
    /// </summary>
    private StaffPerformanceItemDto? selectedEmployee;
    private bool showEmployeeDetails;

    /// <summary>
    /// Passed to the dialog on each render. Escape closes the dialog, and VisibleChanged then
    /// writes false back into showEmployeeDetails.
    /// </summary>
    private DialogOptions dialogOptions = new() { CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large, FullWidth = true };

    /// <summary>
    /// Changing this only re-renders the filters, which shows the date pickers for Custom. No data
    /// is fetched until a load button is clicked.
    /// </summary>
    private DateRangePreset selectedPreset = DateRangePreset.Today;

    #endregion

    #region Computed Properties

    /// <summary>
    /// Sums over all staff rows, and is zero when no report has loaded.
    /// </summary>
    private decimal totalSales => performanceData?.Staff.Sum(e => e.TotalSales) ?? 0;
    private int totalOrders => performanceData?.Staff.Sum(e => e.OrdersServed) ?? 0;
    /// <summary>
    /// Unweighted mean of each employee's own SalesPerHour, not total sales over total hours: rates
    /// of 100 and 50 give 75 however many hours each worked. The Count &gt; 0 guard keeps Average
    /// from running on an empty list.
    /// </summary>
    private decimal avgSalesPerHour => performanceData?.Staff.Count > 0 ? performanceData.Staff.Average(e => e.SalesPerHour) : 0;
    /// <summary>
    /// OrderByDescending is stable, so on tied sales the employee listed first in Staff wins. Null
    /// when there is no report or Staff is empty.
    /// </summary>
    private StaffPerformanceItemDto? topPerformer => performanceData?.Staff.OrderByDescending(e => e.TotalSales).FirstOrDefault();

    #endregion

    #region Initialization

    /// <summary>
    /// The currency symbol is awaited first, so the first rendered report already uses it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        await LoadData();
    }

    #endregion
    #region Data Loading

    private async Task LoadData()
    {
        isLoading = true;
        errorMessage = null;
        // This render pushes the spinner to the screen before the report call awaits.
        StateHasChanged();

        // The preset is applied at load time rather than when the selection changes, so the range
        // is always relative to the current day. For Custom the switch has no case, and the picked
        // dates are used as they are.
        ApplyDatePreset();

        // Get branch ID from current context
        var branchId = AuthService.CurrentBranchId;
        // CurrentBranchId is a string. Anything empty or not parseable as a Guid stops the load
        // with an error and sends no request.
        if (string.IsNullOrEmpty(branchId) || !Guid.TryParse(branchId, out var branchGuid))
        {
            errorMessage = "Branch not configured";
            isLoading = false;
            StateHasChanged();
            return;
        }

        // The end date is widened by one day to form an exclusive upper bound. For Today the range
        // becomes today 00:00 to tomorrow 00:00, so the whole last selected day is included.
        var result = await ReportClient.GetStaffPerformanceAsync(
            branchGuid,  // Parameter 1: branchId (Guid)
            startDate ?? DateTime.Today,  // Parameter 2: from
            endDate?.AddDays(1) ?? DateTime.Today.AddDays(1));  // Parameter 3: to (exclusive)

        // A success flag with null Data is treated as a failure.
        if (result.IsSuccess && result.Data != null)
        {
            performanceData = result.Data;
        }
        else
        {
            // Only the first server error is shown. The fixed text covers a null or empty error
            // list.
            errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load performance data";
        }

        isLoading = false;
        StateHasChanged();
    }

    /// <summary>
    /// Recomputes startDate and endDate from selectedPreset and today's date. Both bounds are
    /// inclusive days here; LoadData turns the end into an exclusive bound.
    /// </summary>
    private void ApplyDatePreset()
    {
        var today = DateTime.Today;
        switch (selectedPreset)
        {
            case DateRangePreset.Today:
                startDate = today;
                endDate = today;
                break;
            case DateRangePreset.Yesterday:
                startDate = today.AddDays(-1);
                endDate = today.AddDays(-1);
                break;
            case DateRangePreset.ThisWeek:
                // DayOfWeek counts Sunday as 0, so weeks start on Sunday. On a Wednesday (3) this
                // goes back three days; on a Sunday the range is just today.
                var weekStart = today.AddDays(-(int)today.DayOfWeek);
                startDate = weekStart;
                endDate = today;
                break;
            case DateRangePreset.LastWeek:
                // Finds the Saturday before this week's Sunday: on a Wednesday, 3 + 1 = 4 days
                // back. The start is six days before that, giving a full Sunday-to-Saturday week.
                var lastWeekEnd = today.AddDays(-(int)today.DayOfWeek - 1);
                var lastWeekStart = lastWeekEnd.AddDays(-6);
                startDate = lastWeekStart;
                endDate = lastWeekEnd;
                break;
            case DateRangePreset.ThisMonth:
                // Runs from the first of the current month up to today.
                startDate = new DateTime(today.Year, today.Month, 1);
                endDate = today;
                break;
        }
    }

    #endregion

    #region Actions

    /// <summary>
    /// Opens the details dialog for the clicked card. The event callback re-renders the component,
    /// which shows the dialog.
    /// </summary>
    private void ViewEmployeeDetails(StaffPerformanceItemDto employee)
    {
        selectedEmployee = employee;
        showEmployeeDetails = true;
    }

    /// <summary>
    /// Closes the dialog before leaving, and passes the employee id to the shifts page as a query
    /// string.
    /// </summary>
    private void ViewEmployeeShifts(StaffPerformanceItemDto employee)
    {
        showEmployeeDetails = false;
        Navigation.NavigateTo($"/shifts?employeeId={employee.EmployeeId}");
    }

    /// <summary>
    /// Ranks by TotalSales descending, the same order the card list uses, so rank 1 is the first
    /// card. Each call sorts the whole list again, and every card calls this twice. Returns 0 when
    /// there is no report or the employee is not in the list, because IndexOf then gives -1.
    /// </summary>
    private int GetRank(StaffPerformanceItemDto employee)
    {
        if (performanceData == null) return 0;
        var ranked = performanceData.Staff.OrderByDescending(e => e.TotalSales).ToList();
        return ranked.IndexOf(employee) + 1;
    }

    /// <summary>
    /// Ranks 1 to 3 each get their own avatar colour. Any other rank, including 0 for an employee
    /// not found, gets Primary.
    /// </summary>
    private Color GetRankColor(StaffPerformanceItemDto employee)
    {
        var rank = GetRank(employee);
        return rank switch
        {
            1 => Color.Warning, // Gold
            2 => Color.Default, // Silver
            3 => Color.Tertiary, // Bronze
            _ => Color.Primary
        };
    }

    /// <summary>
    /// Rates an employee from 1 to 5 by their sales relative to the team mean. With a mean of 1000,
    /// sales of 1300 give a ratio of 1.3 and a rating of 4, and sales of 400 give 0.4 and a rating
    /// of 1.
    /// </summary>
    private int GetPerformanceRating(StaffPerformanceItemDto employee)
    {
        // Simple rating based on total sales vs average
        if (performanceData == null || !performanceData.Staff.Any()) return 3;
        var avgSales = performanceData.Staff.Average(e => e.TotalSales);
        // A zero mean, where nobody sold anything, gives everyone a ratio of 1 and so a rating of
        // 3, instead of dividing by zero.
        var ratio = avgSales > 0 ? employee.TotalSales / avgSales : 1;

        // Thresholds are checked from highest down, so the first band the ratio reaches decides
        // the rating.
        if (ratio >= 1.5m) return 5;
        if (ratio >= 1.2m) return 4;
        if (ratio >= 0.8m) return 3;
        if (ratio >= 0.5m) return 2;
        return 1;
    }

    /// <summary>
    /// Maps the rating to its label. Anything below 2 falls to the default label.
    /// </summary>
    private string GetPerformanceDescription(StaffPerformanceItemDto employee)
    {
        var rating = GetPerformanceRating(employee);
        return rating switch
        {
            5 => "Outstanding performer",
            4 => "Above average",
            3 => "Meeting expectations",
            2 => "Needs improvement",
            _ => "Below expectations"
        };
    }

    /// <summary>
    /// Splits decimal hours into whole hours and truncated minutes. 2.75 gives "2h 45m"; 0.5 gives
    /// "30m" with the hour part dropped; 1.999 gives "1h 59m" because the cast cuts off rather than
    /// rounds.
    /// </summary>
    private string FormatHours(double hours)
    {
        var h = (int)hours;
        var m = (int)((hours - h) * 60);
        return h > 0 ? $"{h}h {m}m" : $"{m}m";
    }

    /// <summary>
    /// Custom has no case in ApplyDatePreset, which is what leaves the picked dates untouched. It
    /// is also the only value that shows the date pickers.
    /// </summary>
    public enum DateRangePreset
    {
        Today,
        Yesterday,
        ThisWeek,
        LastWeek,
        ThisMonth,
        Custom
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Appended as raw markup at the end of each render. The employee-card class used by
    /// RenderEmployeeCard gets its pointer and hover lift from here.
    /// </summary>
    private const string EmployeeCardStyles = @"<style>
    .employee-card {
        cursor: pointer;
        transition: transform 0.2s, box-shadow 0.2s;
    }
    .employee-card:hover {
        transform: translateY(-2px);
        box-shadow: 0 4px 12px rgba(0,0,0,0.15);
    }
</style>";

    /// <summary>
    /// Blazor diffs by sequence number, so each top-level section uses its own fixed range (0, 100,
    /// 200, 250, 300, 400, 450, 500, 600, 900). These numbers must stay constant for each code
    /// position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderHeader(builder);
        RenderFilters(builder);

        // The error alert is drawn separately from the branches below. It can therefore appear
        // together with old report data or with the empty state.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            RenderError(builder);
        }

        if (isLoading)
        {
            RenderLoading(builder);
        }
        else if (performanceData != null && performanceData.Staff.Any())
        {
            // Report sections appear only when there is at least one staff row. A null report, an
            // empty list, or a failed first load all fall through to the empty state.
            RenderSummary(builder);
            if (topPerformer != null)
            {
                RenderTopPerformer(builder);
            }
            RenderEmployeeList(builder);
        }
        else
        {
            RenderEmptyState(builder);
        }

        // The dialog is always in the tree and its visibility is a parameter, so it must render on
        // every pass.
        RenderEmployeeDialog(builder);
        builder.AddMarkupContent(900, EmployeeCardStyles);
    }

    /// <summary>
    /// Puts the title block on the left and the refresh button on the right of one row.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        AddStack(builder, 0, header =>
        {
            header.OpenElement(0, "div");
            AddText(header, 1, "Employee Performance", Typo.h5);
            AddText(header, 10, "Track staff productivity and sales metrics", Typo.body2, Color.Secondary);
            header.CloseElement();

            AddStack(header, 20, actions =>
            {
                actions.OpenComponent<MudIconButton>(0);
                actions.AddComponentParameter(1, "Icon", Icons.Material.Filled.Refresh);
                actions.AddComponentParameter(2, "Color", Color.Primary);
                // Refresh reloads with the current preset. It is disabled while a load runs, so
                // clicks cannot start an overlapping request.
                actions.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadData));
                actions.AddComponentParameter(4, "Disabled", isLoading);
                actions.CloseComponent();
            }, row: true, spacing: 2);
        }, row: true, justify: Justify.SpaceBetween, alignItems: AlignItems.Center, cssClass: "mb-3");
    }

    /// <summary>
    /// Builds a period selector, optional date pickers and a Load Report button inside one paper.
    /// </summary>
    private void RenderFilters(RenderTreeBuilder builder)
    {
        AddPaper(builder, 100, 1, "pa-3 mb-3", null, paper =>
        {
            paper.OpenComponent<MudGrid>(0);
            paper.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                // Full width on phones, a third of the row on larger screens.
                AddItem(grid, 0, 12, 4, null, item =>
                {
                    item.OpenComponent<MudSelect<DateRangePreset>>(0);
                    item.AddComponentParameter(1, "Label", "Period");
                    item.AddComponentParameter(2, "Variant", Variant.Outlined);
                    item.AddComponentParameter(3, "Dense", true);
                    item.AddComponentParameter(4, "Value", selectedPreset);
                    // The lambda only stores the choice. The callback's re-render is what makes
                    // the Custom pickers appear or disappear.
                    item.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<DateRangePreset>(this, value => selectedPreset = value));
                    item.AddComponentParameter(6, "ChildContent", (RenderFragment)(options =>
                    {
                        // Sequences step by 10 because AddPresetOption uses three consecutive
                        // numbers from its start.
                        AddPresetOption(options, 0, DateRangePreset.Today, "Today");
                        AddPresetOption(options, 10, DateRangePreset.Yesterday, "Yesterday");
                        AddPresetOption(options, 20, DateRangePreset.ThisWeek, "This Week");
                        AddPresetOption(options, 30, DateRangePreset.LastWeek, "Last Week");
                        AddPresetOption(options, 40, DateRangePreset.ThisMonth, "This Month");
                        AddPresetOption(options, 50, DateRangePreset.Custom, "Custom Range");
                    }));
                    item.CloseComponent();
                });

                // The pickers exist only for Custom, matching ApplyDatePreset, which overwrites
                // the dates for every other preset.
                if (selectedPreset == DateRangePreset.Custom)
                {
                    AddItem(grid, 10, 6, 4, null, item => AddDatePicker(item, "Start Date", startDate, value => startDate = value));
                    AddItem(grid, 20, 6, 4, null, item => AddDatePicker(item, "End Date", endDate, value => endDate = value));
                }
            }));
            paper.CloseComponent();

            AddStack(paper, 10, actions =>
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "Variant", Variant.Filled);
                actions.AddComponentParameter(2, "Color", Color.Primary);
                actions.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadData));
                actions.AddComponentParameter(4, "Disabled", isLoading);
                actions.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
                {
                    // While a load runs, a small spinner sits inside the button before its label.
                    if (isLoading)
                    {
                        content.OpenComponent<MudProgressCircular>(0);
                        content.AddComponentParameter(1, "Size", Size.Small);
                        content.AddComponentParameter(2, "Indeterminate", true);
                        content.AddComponentParameter(3, "Class", "mr-2");
                        content.CloseComponent();
                    }
                    content.AddContent(4, "Load Report");
                }));
                actions.CloseComponent();
            }, row: true, justify: Justify.FlexEnd, cssClass: "mt-2");
        });
    }

    /// <summary>
    /// Wraps a MudDatePicker that shows dates as yyyy-MM-dd. onChanged writes the picked value back
    /// to the field, and the re-render feeds it in again as Date. Its fixed sequences 0 to 5 do not
    /// clash, because each call happens inside its own AddItem fragment.
    /// </summary>
    private void AddDatePicker(RenderTreeBuilder builder, string label, DateTime? date, Action<DateTime?> onChanged)
    {
        builder.OpenComponent<MudDatePicker>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "DateFormat", "yyyy-MM-dd");
        builder.AddComponentParameter(4, "Date", date);
        builder.AddComponentParameter(5, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, onChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence, sequence+1 and sequence+2, so callers must space options at least 3 apart.
    /// </summary>
    private static void AddPresetOption(RenderTreeBuilder builder, int sequence, DateRangePreset preset, string text)
    {
        builder.OpenComponent<MudSelectItem<DateRangePreset>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Value", preset);
        builder.AddComponentParameter(sequence + 2, "ChildContent", (RenderFragment)(b => b.AddContent(0, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows the error text with a Retry button that reruns LoadData with the current settings.
    /// </summary>
    private void RenderError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAlert>(200);
        builder.AddComponentParameter(201, "Severity", Severity.Error);
        builder.AddComponentParameter(202, "Class", "mb-3");
        builder.AddComponentParameter(203, "Dense", true);
        builder.AddComponentParameter(204, "ChildContent", (RenderFragment)(alert =>
        {
            alert.AddContent(0, errorMessage);
            alert.OpenComponent<MudButton>(1);
            alert.AddComponentParameter(2, "Variant", Variant.Text);
            alert.AddComponentParameter(3, "Color", Color.Error);
            alert.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadData));
            alert.AddComponentParameter(5, "Class", "ml-2");
            alert.AddComponentParameter(6, "Size", Size.Small);
            alert.AddComponentParameter(7, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Retry")));
            alert.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A centred spinner in a 200px-high box, which replaces the report sections while loading.
    /// </summary>
    private static void RenderLoading(RenderTreeBuilder builder)
    {
        builder.OpenElement(250, "div");
        builder.AddAttribute(251, "class", "d-flex justify-center align-center");
        builder.AddAttribute(252, "style", "height: 200px;");
        builder.OpenComponent<MudProgressCircular>(253);
        builder.AddComponentParameter(254, "Color", Color.Primary);
        builder.AddComponentParameter(255, "Indeterminate", true);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds four cards: head count, total sales with no decimals, total orders, and the mean of
    /// per-employee sales per hour.
    /// </summary>
    private void RenderSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(300);
        builder.AddComponentParameter(301, "Spacing", 2);
        builder.AddComponentParameter(302, "Class", "mb-3");
        builder.AddComponentParameter(303, "ChildContent", (RenderFragment)(grid =>
        {
            // Only reached when performanceData has staff, so the null-forgiving access holds.
            AddSummaryCard(grid, 0, b => b.AddContent(0, performanceData!.Staff.Count), "Employees", Color.Primary);
            AddSummaryCard(grid, 10, Money(totalSales, "N0"), "Total Sales", Color.Success);
            AddSummaryCard(grid, 20, b => b.AddContent(0, totalOrders), "Total Orders", Color.Secondary);
            AddSummaryCard(grid, 30, Money(avgSalesPerHour, "N2"), "Avg $/Hour", Color.Info);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// xs 6 and sm 3 put two cards per row on phones and four in one row on wider screens.
    /// </summary>
    private static void AddSummaryCard(RenderTreeBuilder builder, int sequence, RenderFragment value, string label, Color color)
    {
        AddItem(builder, sequence, 6, 3, null, item =>
            AddPaper(item, 0, 1, "pa-3 text-center", null, paper =>
            {
                AddText(paper, 0, value, Typo.h4, color);
                AddText(paper, 10, label, Typo.caption);
            }));
    }

    /// <summary>
    /// Called only after BuildRenderTree has checked that topPerformer is not null. Reading the
    /// property here sorts the list again.
    /// </summary>
    private void RenderTopPerformer(RenderTreeBuilder builder)
    {
        var top = topPerformer!;
        AddPaper(builder, 400, 2, "pa-4 mb-3", "background: linear-gradient(135deg, #FFD700 0%, #FFA500 100%); color: white;", paper =>
            AddStack(paper, 0, stack =>
            {
                stack.OpenComponent<MudIcon>(0);
                stack.AddComponentParameter(1, "Icon", Icons.Material.Filled.EmojiEvents);
                stack.AddComponentParameter(2, "Size", Size.Large);
                stack.CloseComponent();

                stack.OpenElement(10, "div");
                AddText(stack, 11, "Top Performer", Typo.subtitle1);
                AddText(stack, 20, top.EmployeeName, Typo.h5, cssClass: "font-weight-bold");
                stack.CloseElement();

                // The spacer pushes the sales figures to the right end of the row.
                stack.OpenComponent<MudSpacer>(30);
                stack.CloseComponent();

                AddStack(stack, 40, figures =>
                {
                    AddText(figures, 0, Money(top.TotalSales, "N2"), Typo.h5, cssClass: "font-weight-bold");
                    AddText(figures, 10, b =>
                    {
                        b.AddContent(0, top.OrdersServed);
                        b.AddContent(1, " orders");
                    }, Typo.caption);
                }, alignItems: AlignItems.End);
            }, row: true, spacing: 3, alignItems: AlignItems.Center));
    }

    /// <summary>
    /// Lists cards in descending sales order, matching GetRank, at one, two or three per row
    /// depending on screen size.
    /// </summary>
    private void RenderEmployeeList(RenderTreeBuilder builder)
    {
        AddText(builder, 450, "Performance by Employee", Typo.subtitle1, cssClass: "mb-2");

        builder.OpenComponent<MudGrid>(460);
        builder.AddComponentParameter(461, "Spacing", 2);
        builder.AddComponentParameter(462, "ChildContent", (RenderFragment)(grid =>
        {
            foreach (var employee in performanceData!.Staff.OrderByDescending(e => e.TotalSales))
            {
                // Every loop item uses sequence 0, as Blazor expects for content repeated inside a
                // loop.
                AddItem(grid, 0, 12, 6, 4, item => RenderEmployeeCard(item, employee));
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one card. Its avatar colour and its trophy icon both come from the employee's rank.
    /// </summary>
    private void RenderEmployeeCard(RenderTreeBuilder builder, StaffPerformanceItemDto employee)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Elevation", 2);
        builder.AddComponentParameter(2, "Class", "employee-card");
        // The lambda captures this iteration's employee, so each card opens the dialog for its own
        // row.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewEmployeeDetails(employee)));
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddComponentParameter(1, "Class", "pa-3");
            card.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
            {
                AddStack(content, 0, header =>
                {
                    header.OpenComponent<MudAvatar>(0);
                    header.AddComponentParameter(1, "Color", GetRankColor(employee));
                    header.AddComponentParameter(2, "Size", Size.Medium);
                    header.AddComponentParameter(3, "ChildContent", (RenderFragment)(b => b.AddContent(0, GetInitial(employee.EmployeeName))));
                    header.CloseComponent();

                    header.OpenElement(10, "div");
                    header.AddAttribute(11, "style", "flex: 1;");
                    AddText(header, 12, employee.EmployeeName, Typo.subtitle1, cssClass: "font-weight-bold");
                    AddText(header, 20, b =>
                    {
                        b.AddContent(0, FormatHours(employee.TotalHoursWorked));
                        b.AddContent(1, " worked");
                    }, Typo.caption, Color.Secondary);
                    header.CloseElement();

                    // Only the rank-1 card gets the trophy. With tied top sales, only the first
                    // one listed gets it.
                    if (GetRank(employee) == 1)
                    {
                        header.OpenComponent<MudIcon>(30);
                        header.AddComponentParameter(31, "Icon", Icons.Material.Filled.EmojiEvents);
                        header.AddComponentParameter(32, "Color", Color.Warning);
                        header.CloseComponent();
                    }
                }, row: true, spacing: 3, alignItems: AlignItems.Center, cssClass: "mb-2");

                content.OpenComponent<MudDivider>(10);
                content.AddComponentParameter(11, "Class", "mb-2");
                content.CloseComponent();

                // Spacing 0 with xs 6 items arranges the four metrics in a 2×2 block.
                content.OpenComponent<MudGrid>(20);
                content.AddComponentParameter(21, "Spacing", 0);
                content.AddComponentParameter(22, "ChildContent", (RenderFragment)(metrics =>
                {
                    AddCardMetric(metrics, 0, "Sales", Money(employee.TotalSales, "N2"), Color.Primary, "font-weight-bold");
                    AddCardMetric(metrics, 10, "Orders", b => b.AddContent(0, employee.OrdersServed));
                    AddCardMetric(metrics, 20, "Tips", Money(employee.TotalTips, "N2"), Color.Success);
                    AddCardMetric(metrics, 30, "$/Hour", Money(employee.SalesPerHour, "N2"));
                }));
                content.CloseComponent();

                // The void warning appears only when the employee has at least one void.
                if (employee.VoidCount > 0)
                {
                    content.OpenComponent<MudAlert>(30);
                    content.AddComponentParameter(31, "Severity", Severity.Warning);
                    content.AddComponentParameter(32, "Dense", true);
                    content.AddComponentParameter(33, "Class", "mt-2");
                    content.AddComponentParameter(34, "Elevation", 0);
                    content.AddComponentParameter(35, "ChildContent", (RenderFragment)(b =>
                    {
                        b.AddContent(0, employee.VoidCount);
                        b.AddContent(1, " void(s) - ");
                        b.AddContent(2, currencySymbol);
                        // The amount is formatted with two decimals and group separators after the
                        // currency symbol; 1234.5 shows as "1,234.50" under an en-US culture.
                        b.AddContent(3, employee.VoidAmount.ToString("N2"));
                    }));
                    content.CloseComponent();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A half-width grid item with a small grey label above the value. The colour and CSS class are
    /// applied only when given.
    /// </summary>
    private static void AddCardMetric(RenderTreeBuilder builder, int sequence, string label, RenderFragment value, Color? valueColor = null, string? valueClass = null)
    {
        AddItem(builder, sequence, 6, null, null, item =>
        {
            AddText(item, 0, label, Typo.caption, Color.Secondary);
            AddText(item, 10, value, Typo.body1, valueColor, valueClass);
        });
    }

    /// <summary>
    /// Shown when nothing is loaded yet, when the report has no staff, or when the first load
    /// failed. Its button calls LoadData.
    /// </summary>
    private void RenderEmptyState(RenderTreeBuilder builder)
    {
        AddPaper(builder, 500, 0, "pa-6 text-center", "background: transparent;", paper =>
        {
            paper.OpenComponent<MudIcon>(0);
            paper.AddComponentParameter(1, "Icon", Icons.Material.Filled.Assessment);
            paper.AddComponentParameter(2, "Size", Size.Large);
            paper.AddComponentParameter(3, "Color", Color.Secondary);
            paper.AddComponentParameter(4, "Style", "font-size: 4rem;");
            paper.CloseComponent();

            AddText(paper, 10, "No performance data", Typo.h6, cssClass: "mt-3");
            AddText(paper, 20, "Select a date range and load the report to view employee performance", Typo.body2, Color.Secondary, "mb-4");

            paper.OpenComponent<MudButton>(30);
            paper.AddComponentParameter(31, "Variant", Variant.Filled);
            paper.AddComponentParameter(32, "Color", Color.Primary);
            paper.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadData));
            paper.AddComponentParameter(34, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudIcon>(0);
                button.AddComponentParameter(1, "Icon", Icons.Material.Filled.Refresh);
                button.AddComponentParameter(2, "Class", "mr-2");
                button.CloseComponent();
                button.AddContent(3, "Load Report");
            }));
            paper.CloseComponent();
        });
    }

    /// <summary>
    /// Visible is bound both ways. Each render sets it from showEmployeeDetails, and VisibleChanged
    /// writes back when MudDialog closes itself, for example on Escape.
    /// </summary>
    private void RenderEmployeeDialog(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(600);
        builder.AddComponentParameter(601, "Options", dialogOptions);
        builder.AddComponentParameter(602, "Visible", showEmployeeDetails);
        builder.AddComponentParameter(603, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => showEmployeeDetails = value));
        builder.AddComponentParameter(604, "TitleContent", (RenderFragment)(title =>
            AddStack(title, 0, stack =>
            {
                stack.OpenComponent<MudAvatar>(0);
                stack.AddComponentParameter(1, "Color", Color.Primary);
                stack.AddComponentParameter(2, "Size", Size.Medium);
                stack.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderSelectedEmployeeInitial);
                stack.CloseComponent();

                AddText(stack, 10, selectedEmployee?.EmployeeName, Typo.h6);
            }, row: true, spacing: 2, alignItems: AlignItems.Center)));
        builder.AddComponentParameter(605, "DialogContent", (RenderFragment)RenderEmployeeDetails);
        builder.AddComponentParameter(606, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Variant", Variant.Outlined);
            actions.AddComponentParameter(2, "Color", Color.Primary);
            // selectedEmployee is set by the time this button can be clicked, because the dialog
            // opens only through ViewEmployeeDetails.
            actions.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewEmployeeShifts(selectedEmployee!)));
            actions.AddComponentParameter(4, "ChildContent", (RenderFragment)(b => b.AddContent(0, "View Shifts")));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(10);
            // Close only hides the dialog; selectedEmployee keeps its value.
            actions.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showEmployeeDetails = false));
            actions.AddComponentParameter(12, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Close")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Passed as a RenderFragment method group, so it reads selectedEmployee at the moment the
    /// avatar renders.
    /// </summary>
    private void RenderSelectedEmployeeInitial(RenderTreeBuilder builder)
    {
        builder.AddContent(0, GetInitial(selectedEmployee?.EmployeeName));
    }

    /// <summary>
    /// Renders nothing while no employee is selected, which is the case until the first card is
    /// clicked.
    /// </summary>
    private void RenderEmployeeDetails(RenderTreeBuilder content)
    {
        if (selectedEmployee == null) return;
        var employee = selectedEmployee;

        AddText(content, 0, "Performance Metrics", Typo.subtitle2, cssClass: "mb-2");

        content.OpenComponent<MudGrid>(10);
        content.AddComponentParameter(11, "Spacing", 1);
        content.AddComponentParameter(12, "Class", "mb-3");
        content.AddComponentParameter(13, "ChildContent", (RenderFragment)(grid =>
        {
            AddDetailTile(grid, 0, Money(employee.TotalSales, "N2"), "Total Sales", Color.Primary, "background-color: var(--mud-palette-primary-lighten);");
            AddDetailTile(grid, 10, b => b.AddContent(0, employee.OrdersServed), "Orders Served", Color.Secondary, "background-color: var(--mud-palette-secondary-lighten);");
        }));
        content.CloseComponent();

        AddDivider(content, 20);
        AddText(content, 30, "Financial Summary", Typo.subtitle2, cssClass: "mb-2");
        AddStack(content, 40, rows =>
        {
            AddDetailRow(rows, 0, "Average Order Value", Money(employee.AverageOrderValue, "N2"));
            AddDetailRow(rows, 10, "Total Tips", Money(employee.TotalTips, "N2"), Color.Success);
            AddDetailRow(rows, 20, "Sales Per Hour", Money(employee.SalesPerHour, "N2"));
        }, spacing: 1, cssClass: "mb-3");

        AddDivider(content, 50);
        AddText(content, 60, "Work Summary", Typo.subtitle2, cssClass: "mb-2");
        AddStack(content, 70, rows =>
        {
            AddDetailRow(rows, 0, "Hours Worked", b => b.AddContent(0, FormatHours(employee.TotalHoursWorked)));
            // Integer orders divided by double hours gives a double, so 30 orders over 7.5 hours
            // shows "4.0". Zero hours shows "0" instead of dividing by zero.
            AddDetailRow(rows, 10, "Orders Per Hour", b => b.AddContent(0, employee.TotalHoursWorked > 0
                ? (employee.OrdersServed / employee.TotalHoursWorked).ToString("N1")
                : "0"));
        }, spacing: 1, cssClass: "mb-3");

        // The adjustments section appears only when the employee has voids.
        if (employee.VoidCount > 0)
        {
            AddDivider(content, 80);
            AddText(content, 82, "Adjustments", Typo.subtitle2, cssClass: "mb-2");

            content.OpenComponent<MudAlert>(90);
            content.AddComponentParameter(91, "Severity", Severity.Warning);
            content.AddComponentParameter(92, "Dense", true);
            content.AddComponentParameter(93, "Elevation", 0);
            content.AddComponentParameter(94, "ChildContent", (RenderFragment)(alert =>
                AddStack(alert, 0, stack =>
                {
                    stack.OpenElement(0, "span");
                    stack.AddContent(1, "Voids: ");
                    stack.AddContent(2, employee.VoidCount);
                    stack.CloseElement();

                    stack.OpenElement(3, "span");
                    stack.AddContent(4, "Amount: ");
                    stack.AddContent(5, currencySymbol);
                    stack.AddContent(6, employee.VoidAmount.ToString("N2"));
                    stack.CloseElement();
                }, row: true, justify: Justify.SpaceBetween)));
            content.CloseComponent();
        }

        AddDivider(content, 100);
        AddText(content, 110, "Performance Rating", Typo.subtitle2, cssClass: "mb-2");
        AddStack(content, 120, stack =>
        {
            stack.OpenComponent<MudRating>(0);
            stack.AddComponentParameter(1, "ReadOnly", true);
            // Read-only stars showing the 1 to 5 value from GetPerformanceRating, with its label
            // beside them.
            stack.AddComponentParameter(2, "SelectedValue", GetPerformanceRating(employee));
            stack.AddComponentParameter(3, "MaxValue", 5);
            stack.CloseComponent();

            AddText(stack, 10, GetPerformanceDescription(employee), Typo.body2, Color.Secondary);
        }, row: true, spacing: 2, alignItems: AlignItems.Center);
    }

    /// <summary>
    /// A half-width tinted tile with a large value above a caption label.
    /// </summary>
    private static void AddDetailTile(RenderTreeBuilder builder, int sequence, RenderFragment value, string label, Color color, string style)
    {
        AddItem(builder, sequence, 6, null, null, item =>
            AddPaper(item, 0, 0, "pa-3 text-center", style, paper =>
            {
                AddText(paper, 0, value, Typo.h5, color);
                AddText(paper, 10, label, Typo.caption);
            }));
    }

    /// <summary>
    /// A single row with the grey label on the left and the value on the right.
    /// </summary>
    private static void AddDetailRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment value, Color? valueColor = null)
    {
        AddStack(builder, sequence, stack =>
        {
            AddText(stack, 0, label, color: Color.Secondary);
            AddText(stack, 10, value, color: valueColor, cssClass: "font-weight-medium");
        }, row: true, justify: Justify.SpaceBetween);
    }

    /// <summary>
    /// Uses sequence and sequence+1 for a thin divider with vertical margin.
    /// </summary>
    private static void AddDivider(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<MudDivider>(sequence);
        builder.AddComponentParameter(sequence + 1, "Class", "my-2");
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns the upper-cased first character of the name; a null name gives "?".
    /// </summary>
    private static string GetInitial(string? name) => name?.FirstOrDefault().ToString().ToUpper() ?? "?";

    /// <summary>
    /// Returns a fragment rather than a string, so the symbol and the number are added as separate
    /// text. amount.ToString uses the current culture: under en-US, "N2" on 1234.5 gives "1,234.50"
    /// and "N0" gives "1,235".
    /// </summary>
    private RenderFragment Money(decimal amount, string format) => builder =>
    {
        builder.AddContent(0, currencySymbol);
        builder.AddContent(1, amount.ToString(format));
    };

    /// <summary>
    /// Wraps the string in a fragment and hands it to the fragment overload.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string? text, Typo? typo = null, Color? color = null, string? cssClass = null)
        => AddText(builder, sequence, b => b.AddContent(0, text), typo, color, cssClass);

    /// <summary>
    /// Optional parameters keep fixed offsets +1 to +4 whether or not they are present, so a call
    /// site's numbers never shift between renders. Siblings must be at least 5 apart.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, RenderFragment content, Typo? typo = null, Color? color = null, string? cssClass = null)
    {
        builder.OpenComponent<MudText>(sequence);
        if (typo.HasValue) builder.AddComponentParameter(sequence + 1, "Typo", typo.Value);
        if (color.HasValue) builder.AddComponentParameter(sequence + 2, "Color", color.Value);
        if (cssClass != null) builder.AddComponentParameter(sequence + 3, "Class", cssClass);
        builder.AddComponentParameter(sequence + 4, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Reserves offsets +1 to +6 whether or not each option is set, so the next sibling needs a
    /// sequence at least 7 higher.
    /// </summary>
    private static void AddStack(RenderTreeBuilder builder, int sequence, RenderFragment content, bool row = false, int? spacing = null, Justify? justify = null, AlignItems? alignItems = null, string? cssClass = null)
    {
        builder.OpenComponent<MudStack>(sequence);
        if (row) builder.AddComponentParameter(sequence + 1, "Row", true);
        if (spacing.HasValue) builder.AddComponentParameter(sequence + 2, "Spacing", spacing.Value);
        if (justify.HasValue) builder.AddComponentParameter(sequence + 3, "Justify", justify.Value);
        if (alignItems.HasValue) builder.AddComponentParameter(sequence + 4, "AlignItems", alignItems.Value);
        if (cssClass != null) builder.AddComponentParameter(sequence + 5, "Class", cssClass);
        builder.AddComponentParameter(sequence + 6, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Elevation and class are always set; style is added only when given.
    /// </summary>
    private static void AddPaper(RenderTreeBuilder builder, int sequence, int elevation, string cssClass, string? style, RenderFragment content)
    {
        builder.OpenComponent<MudPaper>(sequence);
        builder.AddComponentParameter(sequence + 1, "Elevation", elevation);
        builder.AddComponentParameter(sequence + 2, "Class", cssClass);
        if (style != null) builder.AddComponentParameter(sequence + 3, "Style", style);
        builder.AddComponentParameter(sequence + 4, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// xs is always set, while sm and md are added only when given. The fixed offsets +1 to +4 mean
    /// siblings must be at least 5 apart.
    /// </summary>
    private static void AddItem(RenderTreeBuilder builder, int sequence, int xs, int? sm, int? md, RenderFragment content)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "xs", xs);
        if (sm.HasValue) builder.AddComponentParameter(sequence + 2, "sm", sm.Value);
        if (md.HasValue) builder.AddComponentParameter(sequence + 3, "md", md.Value);
        builder.AddComponentParameter(sequence + 4, "ChildContent", content);
        builder.CloseComponent();
    }

    #endregion
}
