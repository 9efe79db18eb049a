/*
 * Renders a POS page that lists business days awaiting manager approval and lets a user approve
 * them one at a time. On initialization it loads the currency symbol and the pending days,
 * preferring auto-closed days for the current branch and otherwise falling back to a general
 * pending-review query. Approval runs through two dialogs in order: a confirmation dialog showing
 * the selected day and optional notes, then a manager PIN dialog whose validated result triggers
 * the approve call. The handlers and the render tree share selectedDay, managerNotes and the two
 * dialog visibility flags. Once no days remain, the user moves on to a page chosen from the POS
 * setup status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;

namespace WelbeRa.App.Shared.Pages
{
    /// <summary>
    /// The page renders inside LoginLayout rather than the main application layout and is reached
    /// at /pos/pending-review; its markup is built by hand in BuildRenderTree instead of a Razor
    /// template.
    /// </summary>
    [Layout(typeof(LoginLayout))]
    [Route("/pos/pending-review")]
    public class PendingReview : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private CurrencyService CurrencyService { get; set; } = default!;
        [Inject] private PosSetupService PosSetupService { get; set; } = default!;
        [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = default!;
        [Inject] private AuthService AuthService { get; set; } = default!;
        [Inject] private NavigationManager Navigation { get; set; } = default!;

        /// <summary>
        /// Starts true so the first render, which happens before OnInitializedAsync finishes its
        /// awaits, shows the spinner instead of the All Clear panel.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Set to true only while ExecuteApproval awaits the approve call, and reset after it
        /// returns on both success and failure.
        /// </summary>
        private bool isApproving;
        /// <summary>
        /// A non-empty value shows the red alert and also keeps the All Clear panel from appearing
        /// when the list is empty.
        /// </summary>
        private string? errorMessage;
        /// <summary>
        /// Placeholder symbol used until CurrencyService returns the configured one in
        /// OnInitializedAsync.
        /// </summary>
        private string currencySymbol = "$";

        /// <summary>
        /// Replaced as a whole on every load, and trimmed one entry at a time as days are approved.
        /// </summary>
        private List<BusinessDayListDto> pendingDays = new();

        private bool showDayDetailsDialog;
        /// <summary>
        /// The day whose Approve button was clicked; it must stay set across both dialogs, because
        /// OnManagerPinValidated and ExecuteApproval both do nothing when it is null.
        /// </summary>
        private BusinessDayListDto? selectedDay;
        private string? managerNotes;
        private bool showManagerPinDialog;
        /// <summary>
        /// Filled from the PIN dialog result and sent as ManagerUserId in the approve request;
        /// ShowApprovalDialog resets it for each new day.
        /// </summary>
        private Guid? approvedManagerId;

        /// <summary>
        /// Shared by the confirmation dialog: Escape closes it, and it spans the full width up to
        /// the small breakpoint.
        /// </summary>
        private DialogOptions dialogOptions = new()
        {
            CloseOnEscapeKey = true,
            MaxWidth = MaxWidth.Small,
            FullWidth = true
        };

        /// <summary>
        /// The root has three siblings: the page card, the confirmation dialog and the manager PIN
        /// dialog. Both dialogs stay in the tree at all times, and only the showDayDetailsDialog
        /// and showManagerPinDialog flags decide whether each one is visible.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Elevation", 4);
            builder.AddComponentParameter(2, "Class", "pa-6");
            builder.AddComponentParameter(3, "Style", "max-width: 550px; margin: auto;");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudStack>(0);
                paper.AddComponentParameter(1, "AlignItems", AlignItems.Center);
                paper.AddComponentParameter(2, "Spacing", 4);
                // A method group is cast to RenderFragment here, so RenderPageContent runs with
                // the MudStack's own builder each time the stack renders its children.
                paper.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderPageContent);
                paper.CloseComponent();
            }));
            builder.CloseComponent();

            // Approval Confirmation Dialog
            builder.OpenComponent<MudDialog>(5);
            builder.AddComponentParameter(6, "Options", dialogOptions);
            builder.AddComponentParameter(7, "Visible", showDayDetailsDialog);
            // Two-way binding: when the dialog closes itself, for example by Escape, this flips
            // the flag back. Closing this way leaves selectedDay and managerNotes as they were
            // until the next ShowApprovalDialog overwrites them.
            builder.AddComponentParameter(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { showDayDetailsDialog = value; }));
            builder.AddComponentParameter(9, "TitleContent", (RenderFragment)(title =>
            {
                RenderText(title, 0, Typo.h6, null, text =>
                {
                    RenderIcon(text, 0, Icons.Material.Filled.CheckCircle, "mr-2", Color.Success);
                    text.AddContent(1, "Approve Business Day");
                });
            }));
            builder.AddComponentParameter(10, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudStack>(0);
                content.AddComponentParameter(1, "Spacing", 3);
                content.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderDialogContent);
                content.CloseComponent();
            }));
            builder.AddComponentParameter(11, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDayDetailsDialog));
                actions.AddComponentParameter(2, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Cancel")));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(3);
                actions.AddComponentParameter(4, "Color", Color.Success);
                actions.AddComponentParameter(5, "Variant", Variant.Filled);
                // This button does not call the server; it only swaps the confirmation dialog for
                // the PIN dialog, keeping selectedDay and managerNotes for the later approval.
                actions.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowManagerPinDialogForApproval));
                actions.AddComponentParameter(7, "ChildContent", (RenderFragment)(button =>
                {
                    RenderIcon(button, 0, Icons.Material.Filled.Security, "mr-1", null);
                    button.AddContent(1, "Authorize & Approve");
                }));
                actions.CloseComponent();
            }));
            builder.CloseComponent();

            // Manager PIN Authorization Dialog
            builder.OpenComponent<ManagerPinDialog>(12);
            builder.AddComponentParameter(13, "Title", "Manager Authorization");
            builder.AddComponentParameter(14, "Message", "Select a manager and enter their PIN to approve this business day.");
            // The PIN dialog reports its outcome through these callbacks; only
            // OnManagerPinValidated leads to an approval.
            builder.AddComponentParameter(15, "OnValidated", EventCallback.Factory.Create<ManagerPinDialog.ManagerPinResult>(this, OnManagerPinValidated));
            builder.AddComponentParameter(16, "OnCancelled", EventCallback.Factory.Create(this, OnManagerPinCancelled));
            builder.AddComponentParameter(17, "IsVisible", showManagerPinDialog);
            // Keeps showManagerPinDialog in step when the PIN dialog changes its own visibility.
            builder.AddComponentParameter(18, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { showManagerPinDialog = value; }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one of three states after the header and optional error alert. Loading shows a
        /// spinner. An empty list with no error shows the All Clear panel and a Continue button.
        /// Every other case shows the warning, the day cards and the navigation buttons.
        /// </summary>
        private void RenderPageContent(RenderTreeBuilder builder)
        {
            // Icon
            builder.OpenComponent<MudIcon>(0);
            builder.AddComponentParameter(1, "Icon", Icons.Material.Filled.RateReview);
            builder.AddComponentParameter(2, "Size", Size.Large);
            builder.AddComponentParameter(3, "Color", Color.Warning);
            builder.AddComponentParameter(4, "Style", "font-size: 4rem;");
            builder.CloseComponent();

            // Title
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "text-center");
            RenderText(builder, 7, Typo.h5, null, "Pending Review");
            RenderText(builder, 8, Typo.body2, Color.Secondary, "Business days requiring manager approval");
            builder.CloseElement();

            // Error Message
            if (!string.IsNullOrEmpty(errorMessage))
            {
                builder.OpenComponent<MudAlert>(9);
                builder.AddComponentParameter(10, "Severity", Severity.Error);
                builder.AddComponentParameter(11, "Class", "w-100");
                builder.AddComponentParameter(12, "Dense", true);
                builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, errorMessage)));
                builder.CloseComponent();
            }

            // Loading
            if (isLoading)
            {
                builder.OpenComponent<MudProgressCircular>(14);
                builder.AddComponentParameter(15, "Color", Color.Primary);
                builder.AddComponentParameter(16, "Indeterminate", true);
                builder.CloseComponent();
                // A null Typo is passed here, so MudText keeps its default typography for the
                // loading caption.
                RenderText(builder, 17, null, Color.Secondary, "Loading pending reviews...");
            }
            else if (pendingDays.Count == 0 && string.IsNullOrEmpty(errorMessage))
            {
                // No Pending Days - All Clear
                builder.OpenComponent<MudPaper>(18);
                builder.AddComponentParameter(19, "Elevation", 1);
                builder.AddComponentParameter(20, "Class", "pa-4 w-100");
                builder.AddComponentParameter(21, "Style", "background-color: var(--mud-palette-success-lighten);");
                builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudStack>(0);
                    paper.AddComponentParameter(1, "AlignItems", AlignItems.Center);
                    paper.AddComponentParameter(2, "Spacing", 2);
                    paper.AddComponentParameter(3, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<MudIcon>(0);
                        stack.AddComponentParameter(1, "Icon", Icons.Material.Filled.CheckCircle);
                        stack.AddComponentParameter(2, "Size", Size.Large);
                        stack.AddComponentParameter(3, "Color", Color.Success);
                        stack.CloseComponent();
                        RenderText(stack, 4, Typo.h6, Color.Success, "All Clear!");
                        RenderText(stack, 5, Typo.body2, null, "No business days require review.");
                    }));
                    paper.CloseComponent();
                }));
                builder.CloseComponent();

                // Continue runs the same setup-status routing that ExecuteApproval uses after
                // approving the last day.
                builder.OpenComponent<MudButton>(23);
                builder.AddComponentParameter(24, "Variant", Variant.Filled);
                builder.AddComponentParameter(25, "Color", Color.Primary);
                builder.AddComponentParameter(26, "FullWidth", true);
                builder.AddComponentParameter(27, "Size", Size.Large);
                builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ContinueToSetup));
                builder.AddComponentParameter(29, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Continue")));
                builder.CloseComponent();
            }
            else
            {
                // Pending Days List
                builder.OpenComponent<MudAlert>(30);
                builder.AddComponentParameter(31, "Severity", Severity.Warning);
                builder.AddComponentParameter(32, "Class", "w-100");
                builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(alert =>
                {
                    RenderText(alert, 0, Typo.body2, null, text =>
                    {
                        text.AddContent(0, pendingDays.Count);
                        text.AddContent(1, " business day(s) have cash variance and require manager approval before continuing.");
                    });
                }));
                builder.CloseComponent();

                foreach (var day in pendingDays)
                {
                    // Each card is wrapped in a region at the same sequence number, so the fixed
                    // sequence numbers inside RenderDayCard do not clash from one iteration to the
                    // next.
                    builder.OpenRegion(34);
                    RenderDayCard(builder, day);
                    builder.CloseRegion();
                }

                builder.OpenComponent<MudButton>(35);
                builder.AddComponentParameter(36, "Variant", Variant.Text);
                builder.AddComponentParameter(37, "Color", Color.Secondary);
                builder.AddComponentParameter(38, "FullWidth", true);
                builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshList));
                builder.AddComponentParameter(40, "ChildContent", (RenderFragment)(button =>
                {
                    RenderIcon(button, 0, Icons.Material.Filled.Refresh, "mr-2", null);
                    button.AddContent(1, "Refresh");
                }));
                builder.CloseComponent();

                builder.OpenComponent<MudButton>(41);
                builder.AddComponentParameter(42, "Variant", Variant.Text);
                builder.AddComponentParameter(43, "Color", Color.Default);
                builder.AddComponentParameter(44, "FullWidth", true);
                builder.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToDashboard));
                builder.AddComponentParameter(46, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Back to Dashboard")));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Builds one card holding the day's details and a full-width Approve button. The button is
        /// the only way to open the approval flow for that day.
        /// </summary>
        private void RenderDayCard(RenderTreeBuilder builder, BusinessDayListDto day)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddComponentParameter(1, "Elevation", 2);
            builder.AddComponentParameter(2, "Class", "w-100");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(0);
                card.AddComponentParameter(1, "ChildContent", (RenderFragment)(content => RenderDayDetails(content, day)));
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(2);
                card.AddComponentParameter(3, "ChildContent", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudButton>(0);
                    actions.AddComponentParameter(1, "Variant", Variant.Filled);
                    actions.AddComponentParameter(2, "Color", Color.Success);
                    actions.AddComponentParameter(3, "FullWidth", true);
                    // The lambda captures this iteration's day, because C# foreach variables are
                    // fresh on each pass. Each button therefore opens the dialog for its own
                    // card's DTO instance, which is the instance ExecuteApproval later removes
                    // from the list.
                    actions.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowApprovalDialog(day)));
                    actions.AddComponentParameter(5, "ChildContent", (RenderFragment)(button =>
                    {
                        RenderIcon(button, 0, Icons.Material.Filled.CheckCircle, "mr-2", null);
                        button.AddContent(1, "Approve");
                    }));
                    actions.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderDayDetails(RenderTreeBuilder builder, BusinessDayListDto day)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddComponentParameter(1, "Spacing", 2);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(stack =>
            {
                // Day Header
                stack.OpenComponent<MudStack>(0);
                stack.AddComponentParameter(1, "Row", true);
                stack.AddComponentParameter(2, "Justify", Justify.SpaceBetween);
                stack.AddComponentParameter(3, "AlignItems", AlignItems.Center);
                stack.AddComponentParameter(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudStack>(0);
                    header.AddComponentParameter(1, "Spacing", 0);
                    header.AddComponentParameter(2, "ChildContent", (RenderFragment)(titles =>
                    {
                        // The date is written as the full weekday name, then the abbreviated
                        // month, two-digit day and four-digit year, using the current culture's
                        // names.
                        RenderText(titles, 0, Typo.h6, Color.Primary, text => text.AddContent(0, day.BusinessDate.ToString("dddd, MMM dd, yyyy")));
                        RenderText(titles, 1, Typo.caption, Color.Secondary, text => text.AddContent(0, day.DayNumber));
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudChip<string>>(3);
                    header.AddComponentParameter(4, "Size", Size.Small);
                    // Auto-closed days get a red Auto-Closed chip, and all other days get an amber
                    // Pending chip.
                    header.AddComponentParameter(5, "Color", day.IsAutoClosed ? Color.Error : Color.Warning);
                    header.AddComponentParameter(6, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, day.IsAutoClosed ? "Auto-Closed" : "Pending")));
                    header.CloseComponent();
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudDivider>(5);
                stack.CloseComponent();

                // Day Stats
                stack.OpenComponent<MudGrid>(6);
                stack.AddComponentParameter(7, "ChildContent", (RenderFragment)(grid =>
                {
                    // xs 6 gives each of Orders and Net Sales half of MudGrid's 12 columns, so
                    // they share a row, while Cash Variance below uses 12 and takes a full row.
                    RenderGridItem(grid, 0, 6, "Orders", Color.Secondary, null, value => value.AddContent(0, day.OrderCount));
                    RenderGridItem(grid, 1, 6, "Net Sales", Color.Secondary, null, value =>
                    {
                        value.AddContent(0, currencySymbol);
                        // N2 uses two decimals with the current culture's group separator; for
                        // example, 1234.5 becomes 1,234.50 under en-US, shown after the currency
                        // symbol.
                        value.AddContent(1, day.TotalNetSales.ToString("N2"));
                    });
                    // The variance colour is passed for both the label and the value, so the whole
                    // item turns red for any non-zero variance and green for exactly zero.
                    RenderGridItem(grid, 2, 12, "Cash Variance", VarianceColor(day.CashVariance), VarianceColor(day.CashVariance),
                        value => RenderVariance(value, 0, day.CashVariance));
                }));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The summary is drawn only when a day is selected, but the notes field always renders.
        /// This lets the dialog body survive a render where selectedDay has been cleared while the
        /// dialog is still closing.
        /// </summary>
        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            if (selectedDay != null)
            {
                builder.OpenComponent<MudPaper>(0);
                builder.AddComponentParameter(1, "Elevation", 1);
                builder.AddComponentParameter(2, "Class", "pa-3");
                builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
                {
                    // selectedDay is read when the fragment runs, not when it is built, and the
                    // enclosing null check covers the render that creates it.
                    RenderText(paper, 0, Typo.subtitle1, Color.Primary, text => text.AddContent(0, selectedDay.BusinessDate.ToString("dddd, MMM dd, yyyy")));
                    RenderText(paper, 1, Typo.caption, Color.Secondary, text => text.AddContent(0, selectedDay.DayNumber));

                    paper.OpenComponent<MudDivider>(2);
                    paper.AddComponentParameter(3, "Class", "my-2");
                    paper.CloseComponent();

                    RenderText(paper, 4, Typo.body2, null, text =>
                    {
                        // AddMarkupContent emits the bold label as raw HTML, whereas AddContent
                        // would encode the tags as text.
                        text.AddMarkupContent(0, "<strong>Orders:</strong> ");
                        text.AddContent(1, selectedDay.OrderCount);
                    });
                    RenderText(paper, 5, Typo.body2, null, text =>
                    {
                        text.AddMarkupContent(0, "<strong>Net Sales:</strong> ");
                        text.AddContent(1, currencySymbol);
                        text.AddContent(2, selectedDay.TotalNetSales.ToString("N2"));
                    });
                    RenderText(paper, 6, Typo.body2, VarianceColor(selectedDay.CashVariance), text =>
                    {
                        text.AddMarkupContent(0, "<strong>Cash Variance:</strong> ");
                        RenderVariance(text, 1, selectedDay.CashVariance);
                    });
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudTextField<string>>(4);
            builder.AddComponentParameter(5, "Label", "Manager Notes (optional)");
            builder.AddComponentParameter(6, "Variant", Variant.Outlined);
            builder.AddComponentParameter(7, "Lines", 2);
            builder.AddComponentParameter(8, "FullWidth", true);
            builder.AddComponentParameter(9, "Placeholder", "Add any notes about this approval...");
            builder.AddComponentParameter(10, "Value", managerNotes);
            // Writes each edit back to managerNotes, which ExecuteApproval reads into the request.
            // Because the dialog re-renders from this field, the Value passed in stays in step.
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { managerNotes = value; }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Any non-zero amount, positive or negative, is Error, and only exactly zero is Success;
        /// for example, both -0.01 and 5 give Error.
        /// </summary>
        private static Color VarianceColor(decimal variance)
        {
            return Math.Abs(variance) > 0m ? Color.Error : Color.Success;
        }

        /// <summary>
        /// Writes a sign, the currency symbol and the absolute amount to two decimals. For example,
        /// -12.5 renders as -$12.50, 7 as +$7.00, and zero as +$0.00, since zero takes the +
        /// branch.
        /// </summary>
        private void RenderVariance(RenderTreeBuilder builder, int sequence, decimal variance)
        {
            // A region lets the three content frames use local sequence numbers 0 to 2 regardless
            // of the sequence the caller passes in. All of the static helpers below rely on this
            // same pattern.
            builder.OpenRegion(sequence);
            builder.AddContent(0, variance >= 0 ? "+" : "-");
            builder.AddContent(1, currencySymbol);
            builder.AddContent(2, Math.Abs(variance).ToString("N2"));
            builder.CloseRegion();
        }

        /// <summary>
        /// labelColor is always applied to the caption, while a null valueColor leaves the value
        /// text in MudText's default colour.
        /// </summary>
        private static void RenderGridItem(RenderTreeBuilder builder, int sequence, int xs, string label, Color labelColor, Color? valueColor, RenderFragment value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", xs);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
            {
                RenderText(item, 0, Typo.caption, labelColor, label);
                RenderText(item, 1, Typo.body2, valueColor, value);
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void RenderIcon(RenderTreeBuilder builder, int sequence, string icon, string cssClass, Color? color)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudIcon>(0);
            builder.AddComponentParameter(1, "Icon", icon);
            builder.AddComponentParameter(2, "Class", cssClass);
            // The Color parameter is omitted rather than set to a default value, so MudIcon keeps
            // its own default when no colour is given.
            if (color.HasValue)
            {
                builder.AddComponentParameter(3, "Color", color.Value);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// A convenience overload that wraps a plain string in a fragment and forwards it, so both
        /// overloads produce identical MudText markup.
        /// </summary>
        private static void RenderText(RenderTreeBuilder builder, int sequence, Typo? typo, Color? color, string text)
        {
            RenderText(builder, sequence, typo, color, content => content.AddContent(0, text));
        }

        private static void RenderText(RenderTreeBuilder builder, int sequence, Typo? typo, Color? color, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            // Typo and Color are added only when present, so omitted values fall back to MudText's
            // defaults instead of overriding them.
            if (typo.HasValue)
            {
                builder.AddComponentParameter(1, "Typo", typo.Value);
            }
            if (color.HasValue)
            {
                builder.AddComponentParameter(2, "Color", color.Value);
            }
            builder.AddComponentParameter(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The currency symbol is awaited before the list loads, so the amounts render with the
        /// configured symbol once loading ends.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
            await LoadPendingDays();
        }

        /// <summary>
        /// Used both for the first load and for Refresh. It resets the loading and error state and
        /// forces a render so the spinner appears immediately. It then fills pendingDays from at
        /// most two queries before clearing isLoading.
        /// </summary>
        private async Task LoadPendingDays()
        {
            isLoading = true;
            errorMessage = null;
            StateHasChanged();

            var branchId = AuthService.CurrentBranchId;
            // A missing or non-GUID branch id sends the user to /pos-setup and returns without
            // touching isLoading, so the spinner stays until navigation happens.
            if (string.IsNullOrEmpty(branchId) || !Guid.TryParse(branchId, out var branchGuid))
            {
                Navigation.NavigateTo("/pos-setup");
                return;
            }

            // First try to get auto-closed days that need review
            var autoClosedResult = await BusinessDayClient.GetAutoClosedPendingReviewAsync(branchGuid);

            // A failed call clears the previous list and sets errorMessage, so the All Clear
            // panel is not shown for an unknown state.
            if (autoClosedResult.IsSuccess && autoClosedResult.Data != null)
            {
                // ToList copies the results into a List that ExecuteApproval can remove entries
                // from.
                pendingDays = autoClosedResult.Data.ToList();
            }
            else
            {
                pendingDays = new();
                errorMessage = "Failed to load pending reviews.";
            }

            // If no auto-closed, get days with variance awaiting approval
            if (pendingDays.Count == 0)
            {
                var pendingResult = await BusinessDayClient.GetPendingReviewAsync();

                if (pendingResult.IsSuccess && pendingResult.Data != null)
                {
                    pendingDays = pendingResult.Data.ToList();
                }
                else
                {
                    // On this failure, pendingDays keeps whatever the first call set, which is
                    // empty at this point.
                    errorMessage = "Failed to load pending reviews.";
                }
            }

            isLoading = false;
            StateHasChanged();
        }

        /// <summary>
        /// The snackbar appears once LoadPendingDays returns, even when the load set an error
        /// message.
        /// </summary>
        private async Task RefreshList()
        {
            await LoadPendingDays();

            Snackbar.Add("List refreshed", Severity.Info);
        }

        /// <summary>
        /// Resets the notes and any earlier manager id, so nothing from a previous attempt is sent
        /// with the new day's approval.
        /// </summary>
        private void ShowApprovalDialog(BusinessDayListDto day)
        {
            selectedDay = day;
            managerNotes = null;
            approvedManagerId = null;
            showDayDetailsDialog = true;
        }

        /// <summary>
        /// Wired to the Cancel button. It also runs after a successful approval of the selected
        /// day, which clears the selection.
        /// </summary>
        private void CloseDayDetailsDialog()
        {
            showDayDetailsDialog = false;
            selectedDay = null;
            managerNotes = null;
        }

        /// <summary>
        /// Only the visibility flags change here. selectedDay and managerNotes stay set, because
        /// ExecuteApproval needs them after the PIN is accepted.
        /// </summary>
        private void ShowManagerPinDialogForApproval()
        {
            showDayDetailsDialog = false;
            showManagerPinDialog = true;
        }

        /// <summary>
        /// Approval runs only when the result is valid, carries a manager id, and a day is still
        /// selected. In any other case the callback ends without changing state.
        /// </summary>
        private async Task OnManagerPinValidated(ManagerPinDialog.ManagerPinResult result)
        {
            if (result.IsValid)
            {
                if (result.ManagerUserId.HasValue && selectedDay != null)
                {
                    approvedManagerId = result.ManagerUserId.Value;
                    await ExecuteApproval();
                }
            }
        }

        /// <summary>
        /// Cancelling the PIN brings the confirmation dialog back with the same day and notes, so
        /// the user can retry or cancel.
        /// </summary>
        private void OnManagerPinCancelled()
        {
            showDayDetailsDialog = true;
        }

        /// <summary>
        /// Sends the approval for the selected day with the notes and manager id gathered by the
        /// two dialogs. On success it updates the list and may navigate away; on failure it shows
        /// the server's message in a snackbar.
        /// </summary>
        private async Task ExecuteApproval()
        {
            if (selectedDay == null) return;

            isApproving = true;
            StateHasChanged();

            var request = new ApproveBusinessDayRequest
            {
                ManagerNotes = managerNotes,
                ManagerUserId = approvedManagerId
            };

            // The day is captured before the await, since selectedDay may change while the
            // request runs.
            var day = selectedDay;
            // The request targets the day's Id; the notes and manager id travel in the request
            // body object.
            var result = await BusinessDayClient.ApproveBusinessDayAsync(day.Id, request);

            if (result.IsSuccess)
            {
                // The snackbar names the day by abbreviated month, day and year.
                Snackbar.Add($"Business day {day.BusinessDate:MMM dd, yyyy} approved!", Severity.Success);

                // Remove from list
                pendingDays.Remove(day);
                // Removal uses reference equality on the DTO, so it relies on day being
                // the same instance taken from pendingDays by the card's Approve button.
                if (ReferenceEquals(selectedDay, day)) CloseDayDetailsDialog();

                // If no more pending days, continue to setup
                if (pendingDays.Count == 0)
                {
                    // After the last pending day is approved, the page leaves through the same
                    // routing as the Continue button, so the All Clear panel is never shown in
                    // that case.
                    await ContinueToSetup();
                }
            }
            else
            {
                // A null error collection and an empty one both fall through to the generic
                // message.
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to approve business day", Severity.Error);
            }

            isApproving = false;
            StateHasChanged();
        }

        /// <summary>
        /// Asks the setup service where to go next. A ready POS goes to /menu, otherwise to the
        /// status's redirect URL if it is non-empty, and otherwise to operational setup.
        /// </summary>
        private async Task ContinueToSetup()
        {
            var setupStatus = await PosSetupService.GetSetupStatusAsync();
            if (setupStatus.IsReady)
            {
                // POS is ready, go to menu/POS interface
                Navigation.NavigateTo("/menu");
            }
            else if (!string.IsNullOrEmpty(setupStatus.RedirectUrl))
            {
                Navigation.NavigateTo(setupStatus.RedirectUrl);
            }
            else
            {
                // Fallback to operational setup
                Navigation.NavigateTo("/pos/operational-setup");
            }
        }

        /// <summary>
        /// Leaves the page without approving anything, so the listed days remain pending on the
        /// server.
        /// </summary>
        private void GoToDashboard()
        {
            Navigation.NavigateTo("/dashboard");
        }
    }
}
