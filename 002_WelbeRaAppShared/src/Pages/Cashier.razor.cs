/*
 * Runs the cashier's view of one open cash drawer: it resolves the branch, the open business day
 * and the open drawers, loads one drawer with its expected amount and transactions, and renders
 * balance, actions, an entry form and a movement ledger by hand through BuildRenderTree. Loading
 * goes through LoadCashDrawer, which wraps LoadFromApi with the loading flag and error capture.
 * Switching drawer tabs, refreshing and confirming an entry each end by calling it again, so the
 * balance shown is whatever the backend reports after the change. The entry form keeps its state
 * in mode, amountText and note. ConfirmEntry posts that state, opens the physical drawer through
 * the print service and then reloads. Ledger rows get a balance-after figure computed backwards
 * from the drawer's expected amount.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Printing;
using System.Globalization;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The shift's cash drawer mid-service.
///
/// Shows the cash in the drawer, takes cash out (a cash <b>drop</b> to the safe) or puts cash in
/// (<b>add cash</b>, change or a float top-up), opens the drawer with no sale, and lists every
/// movement since the drawer was opened.
///
/// The balance and ledger come from the drawer and the transactions the backend recorded; the
/// page keeps no running total of its own.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/cashier")]
public class Cashier : ComponentBase
{
    /// <summary>
    /// Services supplied by the framework's injection before OnInitializedAsync runs; the null!
    /// initialisers only satisfy nullable analysis.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private OrderPrintService PrintService { get; set; } = null!;
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = null!;
    [Inject] private ICashDrawerClient CashDrawerClient { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Starts true so the first render, before OnInitializedAsync completes, shows the spinner
    /// rather than an empty layout.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Symbol Money prefixes until CurrencyService answers in OnInitializedAsync.
    /// </summary>
    private string currencySymbol = "$";
    /// <summary>
    /// Open drawers sorted by name; feeds the tab strip and the fallback choice of drawer in
    /// LoadFromApi.
    /// </summary>
    private List<CashDrawerListDto> openDrawers = new();
    /// <summary>
    /// Newest-first movements for the shown drawer, replaced on every load rather than appended to,
    /// so a reload never duplicates rows.
    /// </summary>
    private List<LedgerRow> ledger = new();
    /// <summary>
    /// Null while loading or after any failed load; BuildRenderTree shows the main layout only when
    /// it is set, and ConfirmEntry posts nothing without it.
    /// </summary>
    private CashDrawerDto? drawer;

    // ── Entry (takeout / add) ──────────────────────────────────────────────
    private string amountText = string.Empty;
    /// <summary>
    /// Free-text note for the entry; ConfirmEntry sends blank or whitespace as null.
    /// </summary>
    private string note = string.Empty;

    // Amounts are shown and entered with 3 decimals.
    private const int Decimals = 3;
    /// <summary>
    /// Builds "0.000" from Decimals; quick-amount chips use it to write their value into amountText
    /// in the same shape as typed input.
    /// </summary>
    private static readonly string AmountFormat = "0." + new string('0', Decimals);

    /// <summary>
    /// Order of the on-screen digit buttons; RenderEntry appends the backspace key after them.
    /// </summary>
    private static readonly string[] KeypadKeys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", ".", "0" };

    /// <summary>
    /// Inline SVG element markup passed to MudBlazor icon components as their Icon value.
    /// </summary>
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.990 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string WarningIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M12,5.99L19.53,19H4.47L12,5.99 M12,2L1,21h22L12,2L12,2z\"/><polygon points=\"13,16 11,16 11,18 13,18\"/><polygon points=\"13,10 11,10 11,15 13,15\"/></g></g></g>";
    private const string ArrowDownIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M19,15l-1.41-1.41L13,18.17V2H11v16.17l-4.59-4.59L5,15l7,7L19,15z\"/>";
    private const string ArrowUpIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M5,9l1.41,1.41L11,5.83V22H13V5.83l4.59,4.59L19,9l-7-7L5,9z\"/>";
    private const string InboxIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 3H4.99c-1.11 0-1.98.89-1.98 2L3 19c0 1.1.88 2 1.99 2H19c1.1 0 2-.9 2-2V5c0-1.11-.9-2-2-2zm0 12h-4c0 1.66-1.35 3-3 3s-3-1.34-3-3H4.99V5H19v10z\"/>";
    private const string BackspaceIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 3H7c-.69 0-1.23.35-1.59.88L0 12l5.41 8.11c.36.53.9.89 1.59.89h15c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-3 12.59L17.59 17 14 13.41 10.41 17 9 15.59 12.59 12 9 8.41 10.41 7 14 10.59 17.59 7 19 8.41 15.41 12 19 15.59z\"/>";
    private const string ReceiptIcon = "<path d=\"M0,0h24v24H0V0z\" fill=\"none\"/><g><path d=\"M19.5,3.5L18,2l-1.5,1.5L15,2l-1.5,1.5L12,2l-1.5,1.5L9,2L7.5,3.5L6,2v14H3v3c0,1.66,1.34,3,3,3h12c1.66,0,3-1.34,3-3V2 L19.5,3.5z M19,19c0,0.55-0.45,1-1,1s-1-0.45-1-1v-3H8V5h11V19z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"7\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"7\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"10\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"10\"/></g>";
    private const string DeliveryIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M19,7c0-1.1-0.9-2-2-2h-3v2h3v2.65L13.52,14H10V9H6c-2.21,0-4,1.79-4,4v3h2c0,1.66,1.34,3,3,3s3-1.34,3-3h4.48L19,10.35V7 z M7,17c-0.55,0-1-0.45-1-1h2C8,16.55,7.55,17,7,17z\"/><rect height=\"2\" width=\"5\" x=\"5\" y=\"6\"/><path d=\"M19,13c-1.66,0-3,1.34-3,3s1.34,3,3,3s3-1.34,3-3S20.66,13,19,13z M19,17c-0.55,0-1-0.45-1-1s0.45-1,1-1s1,0.45,1,1 S19.55,17,19,17z\"/></g></g>";
    private const string NightIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M11.1 12.08c-2.33-4.51-.5-8.48.53-10.07C6.27 2.2 1.98 6.59 1.98 12c0 .14.02.28.02.42.62-.27 1.29-.42 2-.42 1.66 0 3.18.83 4.1 2.15 1.67.48 2.9 2.02 2.9 3.850 0 1.52-.87 2.83-2.12 3.51.98.32 2.03.5 3.11.5 3.5 0 6.58-1.8 8.37-4.52-2.36.23-6.98-.97-9.26-5.41z\"/></g><path d=\"M7 16h-.18C6.4 14.84 5.3 14 4 14c-1.66 0-3 1.34-3 3s1.34 3 3 3h3c1.1 0 2-.9 2-2s-.9-2-2-2z\"/></g></g>";

    /// <summary>
    /// The symbol is fetched before the first load so the loaded balance is formatted with it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync(forceRefresh: false);
        await LoadCashDrawer();
    }

    /// <summary>
    /// Every load and reload of the page's data runs through here, so the spinner and error
    /// handling are the same for first load, refresh, tab switch and post-entry reload.
    /// </summary>
    private async Task LoadCashDrawer()
    {
        isLoading = true;
        errorMessage = null;
        // Forces a render before the await so the spinner shows and any old error disappears at
        // once, instead of after the backend calls finish.
        StateHasChanged();

        try
        {
            await LoadFromApi();
        }
        catch (Exception ex)
        {
            // Exceptions from any of the clients land here and appear in the alert; execution
            // continues so the spinner is still cleared below.
            errorMessage = $"Could not load the cash drawer: {ex.Message}";
        }

        // Reached on success, on an early return inside LoadFromApi and after a caught exception
        // alike.
        isLoading = false;
        StateHasChanged();
    }

    /// <summary>
    /// Loads one of the drawers open during the open business day, together with its
    /// transactions since it was opened.
    /// </summary>
    private async Task LoadFromApi()
    {
        // Clearing first means each early return below leaves no stale drawer or ledger on screen,
        // only the error message.
        drawer = null;
        ledger = new List<LedgerRow>();

        // The branch id arrives as a string; an empty or malformed value stops the load before any
        // backend call.
        if (!Guid.TryParse(AuthService.CurrentBranchId, out var branchId))
        {
            errorMessage = "Please configure a branch in POS Setup first.";
            return;
        }

        // Only the existence of an open business day is checked; its data is not used further
        // here.
        var businessDayResult = await BusinessDayClient.GetOpenBusinessDayAsync(branchId);
        if (!businessDayResult.IsSuccess || businessDayResult.Data == null)
        {
            errorMessage = "No open business day. Start the business day first.";
            return;
        }

        var drawersResult = await CashDrawerClient.GetOpenDrawersAsync();
        // Filtered again to Open status and sorted by name, so the tab order and the
        // openDrawers[0] fallback stay stable between loads; a failed call yields an empty list
        // and the error below.
        openDrawers = drawersResult.IsSuccess && drawersResult.Data != null
            ? drawersResult.Data.Where(d => d.Status == CashDrawerStatus.Open)
                                .OrderBy(d => d.Name).ToList()
            : new List<CashDrawerListDto>();

        if (openDrawers.Count == 0)
        {
            errorMessage = "No open cash drawer. Open a cash drawer first.";
            return;
        }

        // Follow the drawer the cashier picked if it is still open, otherwise the one assigned
        // to this signed-in employee, otherwise the first open one.
        var currentUser = AuthService.UserName;
        // Trace: on the first load selectedDrawerId is null, so the first test matches nothing; if
        // the signed-in name equals drawer B's assigned employee (case ignored) B is chosen,
        // otherwise the alphabetically first open drawer. After a tab click the clicked drawer
        // wins while it is still open.
        var target = openDrawers.FirstOrDefault(d => d.Id == selectedDrawerId)
                  ?? openDrawers.FirstOrDefault(d => !string.IsNullOrEmpty(currentUser)
                        && string.Equals(d.AssignedEmployeeName, currentUser, StringComparison.OrdinalIgnoreCase))
                  ?? openDrawers[0];
        // Remembered across reloads, so a refresh or a post-entry reload stays on the same drawer.
        selectedDrawerId = target.Id;

        // includeExpectedAmount makes the backend fill ExpectedAmount, which becomes the cash
        // shown as in the drawer now.
        var result = await CashDrawerClient.GetByIdAsync(target.Id, includeExpectedAmount: true);
        if (!result.IsSuccess || result.Data == null)
        {
            errorMessage = result.Errors?.FirstOrDefault() ?? "Could not load the cash drawer.";
            return;
        }

        drawer = result.Data;
        // currentBalance drives the big balance figure, the drop limit, the quick amounts and the
        // confirm label; openingBalance is the float figure and the base for the surplus quick
        // amount.
        currentBalance = drawer.ExpectedAmount;
        openingBalance = drawer.StartingAmount;

        // The ledger is this drawer's own transactions, filtered by the backend. Going backwards
        // from the live balance gives the amount in the drawer *after* each movement, which is
        // what the page shows next to it.
        var txns = await CashDrawerClient.GetTransactionsAsync(cashDrawerId: drawer.Id,
            startDate: drawer.OpenedAt, pageNumber: 1, pageSize: 500);
        // If this call fails the drawer still renders, with an empty ledger showing "No movements
        // yet".
        if (txns.IsSuccess && txns.Data?.Items != null)
        {
            // Trace: balance 120, newest a sale +20 then a drop −50; the sale row shows 120 and
            // running becomes 100; the drop row shows 100 and running becomes 150.
            var runningBalance = currentBalance;
            // Newest first, so each row's balance-after is the running value before that row's
            // amount is backed out.
            foreach (var t in txns.Data.Items.OrderByDescending(t => t.CreatedOn))
            {
                ledger.Add(new LedgerRow(t.TransactionType, t.Amount, runningBalance,
                                         t.CreatedOn, t.CreatedByName, t.Notes, t.OrderNumber,
                                         t.ApprovedByName));
                // A DayOpened row is listed, but its amount stays out of the running balance
                // arithmetic.
                if (t.TransactionType != CashTransactionType.DayOpened)
                {
                    // Amount is signed (the In/Out filters treat negatives as outflows), so
                    // subtracting undoes the movement: a −50 drop adds 50 back for the next older
                    // row.
                    runningBalance -= t.Amount;
                }
            }
        }
    }

    /// <summary>
    /// Null until the first load picks a drawer; kept across reloads to hold the cashier's choice.
    /// </summary>
    private Guid? selectedDrawerId;

    // ── The drawers open right now — shown as tabs when more than one is open. ──

    private async Task SelectDrawer(Guid id)
    {
        // Clicking the tab that is already selected does nothing, so no needless reload.
        if (id == selectedDrawerId) return;
        selectedDrawerId = id;
        // Closes the entry form so an amount typed for one drawer is not confirmed against
        // another.
        CancelEntry();
        await LoadCashDrawer();
    }

    // ── Opening balance, current balance (counted), and the ledger ──────────

    private decimal currentBalance;
    /// <summary>
    /// Both balances are set only in LoadFromApi, from the loaded drawer's ExpectedAmount and
    /// StartingAmount.
    /// </summary>
    private decimal openingBalance;

    /// <summary>
    /// The drawer's ledger narrows to one kind of movement or the other — an accountability
    /// surface should answer "what actually came out of the drawer" without reading all of
    /// them.
    /// </summary>
    private enum LedgerFilter { All, In, Out }
    /// <summary>
    /// Current ledger filter; showAll lifts the PageRows limit on the list.
    /// </summary>
    private LedgerFilter filter = LedgerFilter.All;
    private bool showAll;

    /// <summary>
    /// Changing the filter collapses the list back to PageRows rows.
    /// </summary>
    private void SetFilter(LedgerFilter f) { filter = f; showAll = false; }

    /// <summary>
    /// Rows with an Amount of exactly zero match neither In nor Out and appear only under All; All
    /// returns the ledger list itself.
    /// </summary>
    private List<LedgerRow> FilteredLedger => filter switch
    {
        LedgerFilter.In => ledger.Where(r => r.Amount > 0).ToList(),
        LedgerFilter.Out => ledger.Where(r => r.Amount < 0).ToList(),
        _ => ledger,
    };

    // ── Entry (takeout / add) ──────────────────────────────────────────────

    private enum EntryMode { None, Drop, Add }
    /// <summary>
    /// None hides the entry form entirely.
    /// </summary>
    private EntryMode mode = EntryMode.None;
    /// <summary>
    /// Number of ledger rows shown before the "Show all" button appears.
    /// </summary>
    private const int PageRows = 25;

    private void StartEntry(EntryMode m)
    {
        // Pressing the active mode's button again closes the form; either way amount and note
        // start empty.
        mode = mode == m ? EntryMode.None : m;
        amountText = string.Empty;
        note = string.Empty;
    }

    private void CancelEntry()
    {
        mode = EntryMode.None;
        amountText = string.Empty;
        note = string.Empty;
    }

    /// <summary>
    /// Only digits and a point are accepted, no sign or thousands separators, and the point is
    /// always "." whatever the culture; "12.5" gives 12.5, while "" or "." gives 0, which keeps
    /// CanConfirm false.
    /// </summary>
    private decimal Amount =>
        decimal.TryParse(amountText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var v) ? v : 0;

    /// <summary>
    /// One quick-amount chip: its button text and the value it writes into the amount.
    /// </summary>
    private record QuickAmount(string Label, decimal Amount);

    /// <summary>
    /// A drop cannot take out more cash than the drawer holds.
    /// </summary>
    private bool AmountTooHigh => mode == EntryMode.Drop && Amount > currentBalance;
    /// <summary>
    /// True while the open-drawer request runs; disables the Open drawer button.
    /// </summary>
    private bool isOpeningDrawer;

    private async Task OpenDrawer()
    {
        // The finally block resets the flag on success, on failure and if the print call throws.
        isOpeningDrawer = true;
        try
        {
            var result = await PrintService.OpenCashDrawerAsync();
            if (!result.Success)
            {
                // A failed open is only reported as a warning; it does not stop a confirmed entry
                // from reloading afterwards.
                Snackbar.Add(result.ErrorMessage ?? "Could not open the drawer.", Severity.Warning);
            }
        }
        finally
        {
            isOpeningDrawer = false;
        }
    }

    private bool isSubmitting;
    private string? errorMessage;

    /// <summary>
    /// Confirmation needs a positive amount, no request already in flight and, for a drop, no more
    /// than the current balance.
    /// </summary>
    private bool CanConfirm => !isSubmitting && Amount > 0 && !AmountTooHigh;

    private string ModeTitle => mode == EntryMode.Drop ? "Cash drop" : "Add cash";

    /// <summary>
    /// Trace: drop mode, balance 120, amount 20 gives "Drop $20.000 · drawer left with $100.000"
    /// with the default symbol and an en-US style culture; Money formats with N3, so thousands get
    /// grouping separators.
    /// </summary>
    private string ConfirmLabel => mode == EntryMode.Drop
        ? (Amount > 0 ? $"Drop {Money(Amount)} · drawer left with {Money(currentBalance - Amount)}" : "Enter an amount")
        : (Amount > 0 ? $"Add {Money(Amount)} · drawer will hold {Money(currentBalance + Amount)}" : "Enter an amount");

    /// <summary>
    /// Quick amounts for the entry form. A drop also offers the surplus over the float and the
    /// whole balance, and only the bill values the drawer can cover.
    /// </summary>
    private List<QuickAmount> QuickAmounts
    {
        // Trace: drop mode, balance 120, float 100 gives "Leave the float · $20.000" worth 20,
        // "Everything · $120.000" worth 120, then $5, $10, $20, $50 and $100, all within 120.
        get
        {
            var common = new List<QuickAmount>();
            if (mode == EntryMode.Drop)
            {
                // Surplus is what lies above the opening float; dropping exactly that leaves the
                // float in the drawer.
                var surplus = currentBalance - openingBalance;
                if (surplus > 0) common.Add(new($"Leave the float · {Money(surplus)}", surplus));
                if (currentBalance > 0) common.Add(new($"Everything · {Money(currentBalance)}", currentBalance));
            }
            // The 5m literal makes the array decimal; for drops any bill above the balance is
            // skipped, for adds every bill is offered, and bill labels use zero decimals.
            foreach (var b in new[] { 5m, 10, 20, 50, 100 })
            {
                if (mode == EntryMode.Add || b <= currentBalance)
                    common.Add(new(Money(b, 0), b));
            }
            return common;
        }
    }

    /// <summary>
    /// Preset notes differ by mode; tapping one in RenderEntry fills note.
    /// </summary>
    private string[] NoteChips => mode == EntryMode.Drop
        ? new[] { "To safe", "Bank deposit" }
        : new[] { "Change from safe", "Float top-up" };

    private void PressKey(string k)
    {
        // A second point is ignored so it cannot be appended.
        if (k == "." && amountText.Contains('.')) return;
        // Each key passes through the sanitiser, so a fourth decimal is dropped: "1.250" plus "7"
        // gives "1.2507", trimmed back to "1.250".
        amountText = SanitiseAmount(amountText + k);
    }

    private void Backspace()
    {
        // Removes the last character; does nothing on empty. "5." left after a deletion still
        // parses as 5.
        if (amountText.Length > 0) amountText = amountText[..^1];
    }

    /// <summary>
    /// Digits and at most one point, a bare point gets a leading zero (".5" becomes "0.5"), at
    /// most 3 decimals and at most 12 characters.
    /// </summary>
    private static string SanitiseAmount(string? raw)
    {
        // Null or empty input, such as an input event with no value, clears the amount.
        if (string.IsNullOrEmpty(raw)) return string.Empty;
        // Drops everything but digits and points, including minus signs and commas: "-1,234.5"
        // becomes "1234.5", so a negative amount cannot be entered.
        var chars = new string(raw.Where(c => char.IsDigit(c) || c == '.').ToArray());
        var dot = chars.IndexOf('.');
        if (dot >= 0)
        {
            var whole = chars[..dot];
            // Points after the first are removed from the fractional part: "1.2.3" becomes "1.23".
            var frac = chars[(dot + 1)..].Replace(".", "");
            if (frac.Length > Decimals) frac = frac[..Decimals];
            // A bare leading point gets a zero: ".5" becomes "0.5"; "7." stays "7." so typing can
            // continue.
            chars = (whole.Length == 0 ? "0" : whole) + "." + frac;
        }
        // The 12-character cap counts the digits, the point and any added leading zero.
        return chars.Length > 12 ? chars[..12] : chars;
    }

    private async Task ConfirmEntry()
    {
        // Guards against a second click while a request runs or after the amount became invalid,
        // since the button's disabled state lags a render.
        if (!CanConfirm || drawer == null) return;
        isSubmitting = true;
        errorMessage = null;

        // Snapshot taken before the await, so edits during the request cannot change what is
        // posted or reported, and isDrop still holds after CancelEntry resets mode.
        var value = Amount;
        var noteValue = string.IsNullOrWhiteSpace(note) ? null : note.Trim();
        var isDrop = mode == EntryMode.Drop;

        try
        {
            // Taking cash out is posted as a pickup and adding cash as a drop; Label shows Pickup
            // as "Cash drop" and Drop as "Cash added", so the ledger reads the same as the
            // buttons.
            var result = isDrop
                ? await CashDrawerClient.RecordPickupAsync(drawer.Id, new CashPickupRequest { Amount = value, Notes = noteValue })
                : await CashDrawerClient.RecordDropAsync(drawer.Id, new CashDropRequest { Amount = value, Notes = noteValue });

            if (!result.IsSuccess)
            {
                // On failure the form stays open with the entered amount and note, and the first
                // backend error is shown in the alert.
                errorMessage = result.Errors?.FirstOrDefault() ?? (isDrop ? "Could not record the cash drop." : "Could not add the cash.");
                return;
            }

            Snackbar.Add(isDrop ? $"Dropped {Money(value)}" : $"Added {Money(value)}", Severity.Success);
            CancelEntry();
            // Open the drawer so the cash can go in or out, then reload the balance.
            await OpenDrawer();
            await LoadCashDrawer();
        }
        finally
        {
            // Re-enables confirmation after success, after the early failure return and if a call
            // throws.
            isSubmitting = false;
        }
    }

    // ── Markup ─────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each render helper uses its own range of sequence numbers (100s header, 200s tabs, and
        // so on) so the renderer's diffing keeps the regions apart.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "cb cs");

        // Header, tabs and error render even while loading or when no drawer loaded, so refresh
        // and the error stay reachable.
        RenderHeader(builder);
        RenderDrawerTabs(builder);
        RenderError(builder);

        if (isLoading)
        {
            builder.OpenElement(400, "div");
            builder.AddAttribute(401, "class", "cs-loading");
            builder.OpenComponent<MudProgressCircular>(402);
            builder.AddComponentParameter(403, nameof(MudProgressCircular.Color), Color.Primary);
            builder.AddComponentParameter(404, nameof(MudProgressCircular.Indeterminate), true);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (drawer != null)
        {
            builder.OpenElement(410, "div");
            builder.AddAttribute(411, "class", "cs-layout");
            builder.OpenElement(412, "div");
            builder.AddAttribute(413, "class", "cs-main");

            RenderBalance(builder);
            RenderActions(builder);
            // The entry form renders only while a mode is selected.
            if (mode != EntryMode.None) RenderEntry(builder);
            RenderShortcuts(builder);

            builder.CloseElement();
            // The ledger sits beside the main column inside cs-layout, not inside cs-main.
            RenderLedger(builder);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(100, "div");
        builder.AddAttribute(101, "class", "cb-head");

        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "cb-session");
        builder.AddMarkupContent(104, "<span class=\"cb-branch\">Cash drawer</span>");
        if (drawer != null)
        {
            builder.OpenElement(105, "span");
            builder.AddAttribute(106, "class", "cb-chip is-ok");
            builder.AddMarkupContent(107, "<span class=\"cb-dot\"></span>");
            builder.AddContent(108, drawer.Name);
            builder.CloseElement();

            builder.OpenElement(109, "span");
            builder.AddAttribute(110, "class", "cs-who");
            // Shows who opened the drawer, else the assigned employee, else the word "Open".
            builder.AddContent(111, drawer.OpenedByName ?? drawer.AssignedEmployeeName ?? "Open");
            if (drawer.OpenedAt.HasValue)
            {
                builder.AddContent(112, " · since ");
                // Converted to the device's local time and shown in 12-hour form with the current
                // culture's AM/PM designator.
                builder.AddContent(113, drawer.OpenedAt.Value.ToLocalTime().ToString("h:mm tt"));
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "cb-head-actions");
        builder.OpenComponent<MudIconButton>(116);
        builder.AddComponentParameter(117, nameof(MudIconButton.Icon), RefreshIcon);
        builder.AddComponentParameter(118, nameof(MudIconButton.Size), Size.Medium);
        builder.AddComponentParameter(119, nameof(MudIconButton.Class), "cb-refresh");
        builder.AddComponentParameter(120, nameof(MudIconButton.OnClick),
            EventCallback.Factory.Create<MouseEventArgs>(this, LoadCashDrawer));
        builder.AddComponentParameter(121, "aria-label", "Refresh");
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderDrawerTabs(RenderTreeBuilder builder)
    {
        // With zero or one open drawer there is nothing to choose, so no tab strip.
        if (openDrawers.Count <= 1) return;

        builder.OpenElement(200, "div");
        builder.AddAttribute(201, "class", "cb-tabs cs-drawers");
        builder.AddAttribute(202, "role", "tablist");
        builder.AddAttribute(203, "aria-label", "Open cash drawers");
        foreach (var d in openDrawers)
        {
            // Local copy closed over by this button's lambda, so each tab selects its own drawer.
            var id = d.Id;
            builder.OpenElement(204, "button");
            builder.AddAttribute(205, "type", "button");
            builder.AddAttribute(206, "class", "cb-tab");
            builder.AddAttribute(207, "role", "tab");
            // Compared with the loaded drawer, not selectedDrawerId, so while a load runs and
            // drawer is null no tab is marked selected.
            builder.AddAttribute(208, "aria-selected", id == drawer?.Id);
            builder.AddAttribute(209, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDrawer(id)));
            builder.AddContent(210, d.Name);
            builder.AddContent(211, " ");
            builder.OpenElement(212, "span");
            builder.AddAttribute(213, "class", "cb-tab-n");
            builder.AddContent(214, d.AssignedEmployeeName ?? "");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderError(RenderTreeBuilder builder)
    {
        // No alert at all when there is no message; LoadCashDrawer clears it at the start of each
        // load.
        if (string.IsNullOrEmpty(errorMessage)) return;

        builder.OpenElement(300, "div");
        builder.AddAttribute(301, "class", "cb-alert is-error");
        builder.AddAttribute(302, "role", "alert");
        builder.OpenComponent<MudIcon>(303);
        builder.AddComponentParameter(304, nameof(MudIcon.Icon), WarningIcon);
        builder.CloseComponent();
        builder.OpenElement(305, "div");
        builder.AddAttribute(306, "class", "cb-alert-body");
        builder.OpenElement(307, "span");
        builder.AddContent(308, errorMessage);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderBalance(RenderTreeBuilder builder)
    {
        builder.OpenElement(500, "div");
        builder.AddAttribute(501, "class", "cs-balance");
        builder.AddMarkupContent(502, "<span class=\"cs-balance-label\">Cash in the drawer now</span>");
        builder.OpenElement(503, "span");
        builder.AddAttribute(504, "class", "cs-balance-value");
        builder.AddContent(505, Money(currentBalance));
        builder.CloseElement();
        builder.OpenElement(506, "span");
        builder.AddAttribute(507, "class", "cs-balance-sub");
        builder.AddContent(508, "Float ");
        builder.AddContent(509, Money(openingBalance));
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(600, "div");
        builder.AddAttribute(601, "class", "cs-actions");

        builder.OpenElement(602, "button");
        builder.AddAttribute(603, "type", "button");
        // is-active marks the button whose mode is open; pressing it again closes the form through
        // StartEntry.
        builder.AddAttribute(604, "class", "cs-act " + (mode == EntryMode.Drop ? "is-active" : ""));
        builder.AddAttribute(605, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartEntry(EntryMode.Drop)));
        RenderActionIcon(builder, "cs-act-icon is-out", ArrowDownIcon);
        builder.AddMarkupContent(606, "<span class=\"cs-act-text\"><b>Cash drop</b><small>Take cash out to the safe</small></span>");
        builder.CloseElement();

        builder.OpenElement(607, "button");
        builder.AddAttribute(608, "type", "button");
        builder.AddAttribute(609, "class", "cs-act " + (mode == EntryMode.Add ? "is-active" : ""));
        builder.AddAttribute(610, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartEntry(EntryMode.Add)));
        RenderActionIcon(builder, "cs-act-icon is-in", ArrowUpIcon);
        builder.AddMarkupContent(611, "<span class=\"cs-act-text\"><b>Add cash</b><small>Change or float top-up</small></span>");
        builder.CloseElement();

        builder.OpenElement(612, "button");
        builder.AddAttribute(613, "type", "button");
        builder.AddAttribute(614, "class", "cs-act");
        builder.AddAttribute(615, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDrawer));
        // Stops a second open request while the first is still running.
        builder.AddAttribute(616, "disabled", isOpeningDrawer);
        RenderActionIcon(builder, "cs-act-icon", InboxIcon);
        builder.AddMarkupContent(617, "<span class=\"cs-act-text\"><b>Open drawer</b><small>No sale</small></span>");
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Shared by all three action buttons; repeating the same sequence numbers is fine because each
    /// call adds its frames at a fixed place in the tree.
    /// </summary>
    private static void RenderActionIcon(RenderTreeBuilder builder, string cssClass, string icon)
    {
        builder.OpenElement(650, "span");
        builder.AddAttribute(651, "class", cssClass);
        builder.OpenComponent<MudIcon>(652);
        builder.AddComponentParameter(653, nameof(MudIcon.Icon), icon);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderEntry(RenderTreeBuilder builder)
    {
        builder.OpenElement(700, "section");
        builder.AddAttribute(701, "class", "cb-card cs-entry");
        builder.AddAttribute(702, "aria-label", ModeTitle);

        // Amount
        builder.OpenElement(703, "div");
        builder.AddAttribute(704, "class", "cs-amount");
        builder.OpenElement(705, "label");
        builder.AddAttribute(706, "for", "cs-amount-input");
        builder.AddContent(707, ModeTitle);
        builder.CloseElement();
        builder.OpenElement(708, "input");
        builder.AddAttribute(709, "id", "cs-amount-input");
        builder.AddAttribute(710, "class", "cs-amount-input");
        builder.AddAttribute(711, "inputmode", "decimal");
        builder.AddAttribute(712, "autocomplete", "off");
        builder.AddAttribute(713, "placeholder", "0.000");
        // Writing amountText back as the value means each re-render replaces whatever was typed
        // with the sanitised text.
        builder.AddAttribute(714, "value", amountText);
        builder.AddAttribute(715, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this,
            (ChangeEventArgs e) => amountText = SanitiseAmount(e.Value?.ToString())));
        builder.CloseElement();
        builder.CloseElement();

        // Quick amounts
        var quickAmounts = QuickAmounts;
        if (quickAmounts.Count > 0)
        {
            builder.OpenElement(716, "div");
            builder.AddAttribute(717, "class", "cs-chips");
            foreach (var q in quickAmounts)
            {
                // Copied so each chip's lambda writes its own amount.
                var value = q.Amount;
                builder.OpenElement(718, "button");
                builder.AddAttribute(719, "type", "button");
                builder.AddAttribute(720, "class", "cs-chip");
                builder.AddAttribute(721, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => amountText = value.ToString(AmountFormat, CultureInfo.InvariantCulture)));
                builder.AddContent(722, q.Label);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // Keypad
        builder.OpenElement(723, "div");
        builder.AddAttribute(724, "class", "cs-keypad");
        foreach (var key in KeypadKeys)
        {
            builder.OpenElement(725, "button");
            builder.AddAttribute(726, "type", "button");
            builder.AddAttribute(727, "class", "cs-key");
            builder.AddAttribute(728, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PressKey(key)));
            builder.AddContent(729, key);
            builder.CloseElement();
        }
        // Backspace is added after the KeypadKeys buttons, completing the keypad grid.
        builder.OpenElement(730, "button");
        builder.AddAttribute(731, "type", "button");
        builder.AddAttribute(732, "class", "cs-key");
        builder.AddAttribute(733, "aria-label", "Delete");
        builder.AddAttribute(734, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Backspace));
        builder.OpenComponent<MudIcon>(735);
        builder.AddComponentParameter(736, nameof(MudIcon.Icon), BackspaceIcon);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Note
        builder.OpenElement(737, "div");
        builder.AddAttribute(738, "class", "cs-note");
        builder.OpenElement(739, "div");
        builder.AddAttribute(740, "class", "cs-chips");
        foreach (var chip in NoteChips)
        {
            builder.OpenElement(741, "button");
            builder.AddAttribute(742, "type", "button");
            builder.AddAttribute(743, "class", "cs-chip " + (note == chip ? "is-on" : ""));
            builder.AddAttribute(744, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => note = note == chip ? string.Empty : chip));
            builder.AddContent(745, chip);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.OpenElement(746, "input");
        builder.AddAttribute(747, "class", "cs-note-input");
        builder.AddAttribute(748, "placeholder", "Note (optional)");
        // The 200-character limit is applied by the browser only; ConfirmEntry does not shorten
        // the note.
        builder.AddAttribute(749, "maxlength", "200");
        builder.AddAttribute(750, "value", BindConverter.FormatValue(note));
        // CreateBinder with SetUpdatesAttributeName is the pattern @bind generates, letting the
        // renderer track the element's live value so a re-render does not overwrite text being
        // typed.
        builder.AddAttribute(751, "oninput", EventCallback.Factory.CreateBinder(this, v => note = v ?? string.Empty, note));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        // Shown beside the disabled confirm button so the cashier sees why a drop cannot be
        // confirmed.
        if (AmountTooHigh)
        {
            builder.OpenElement(752, "p");
            builder.AddAttribute(753, "class", "cs-warn");
            builder.AddContent(754, "Only ");
            builder.AddContent(755, Money(currentBalance));
            builder.AddContent(756, " in the drawer.");
            builder.CloseElement();
        }

        // Cancel / confirm
        builder.OpenElement(757, "div");
        builder.AddAttribute(758, "class", "cs-entry-actions");
        builder.OpenElement(759, "button");
        builder.AddAttribute(760, "type", "button");
        builder.AddAttribute(761, "class", "cs-cancel");
        builder.AddAttribute(762, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelEntry));
        builder.AddContent(763, "Cancel");
        builder.CloseElement();
        builder.OpenElement(764, "button");
        builder.AddAttribute(765, "type", "button");
        builder.AddAttribute(766, "class", "cs-confirm " + (mode == EntryMode.Drop ? "is-out" : "is-in"));
        // Disabled whenever CanConfirm is false; ConfirmEntry checks it again on click.
        builder.AddAttribute(767, "disabled", !CanConfirm);
        builder.AddAttribute(768, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmEntry));
        // Spinner sits in front of the label while the request is in flight.
        if (isSubmitting)
        {
            builder.OpenComponent<MudProgressCircular>(769);
            builder.AddComponentParameter(770, nameof(MudProgressCircular.Size), Size.Small);
            builder.AddComponentParameter(771, nameof(MudProgressCircular.Indeterminate), true);
            builder.CloseComponent();
        }
        builder.AddContent(772, ConfirmLabel);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderShortcuts(RenderTreeBuilder builder)
    {
        builder.OpenElement(800, "div");
        builder.AddAttribute(801, "class", "cb-shortcuts");
        // Links to other cash pages; each navigates within the app without reloading this page's
        // data.
        RenderShortcut(builder, "/expenses", ReceiptIcon, "Expenses");
        RenderShortcut(builder, "/delivery/settlement", DeliveryIcon, "Driver cash");
        RenderShortcut(builder, "/pos/end-of-day", NightIcon, "End of day");
        builder.CloseElement();
    }

    private void RenderShortcut(RenderTreeBuilder builder, string url, string icon, string text)
    {
        builder.OpenElement(810, "button");
        builder.AddAttribute(811, "type", "button");
        builder.AddAttribute(812, "class", "cb-short");
        builder.AddAttribute(813, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateTo(url)));
        builder.OpenComponent<MudIcon>(814);
        builder.AddComponentParameter(815, nameof(MudIcon.Icon), icon);
        builder.CloseComponent();
        builder.AddContent(816, text);
        builder.CloseElement();
    }

    private void RenderLedger(RenderTreeBuilder builder)
    {
        builder.OpenElement(900, "section");
        builder.AddAttribute(901, "class", "cb-card cs-ledger");

        builder.OpenElement(902, "div");
        builder.AddAttribute(903, "class", "cb-card-head");
        builder.AddMarkupContent(904, "<h2 class=\"cb-h2\">Movements</h2>");
        builder.OpenElement(905, "div");
        builder.AddAttribute(906, "class", "cb-tabs");
        builder.AddAttribute(907, "role", "tablist");
        builder.AddAttribute(908, "aria-label", "Filter movements");
        // Tab counts cover the whole ledger, whatever filter is currently selected.
        RenderFilterTab(builder, LedgerFilter.All, "All ", ledger.Count);
        RenderFilterTab(builder, LedgerFilter.In, "In ", ledger.Count(r => r.Amount > 0));
        RenderFilterTab(builder, LedgerFilter.Out, "Out ", ledger.Count(r => r.Amount < 0));
        builder.CloseElement();
        builder.CloseElement();

        var rows = FilteredLedger;
        // Empty either because the drawer has no transactions or because the filter excludes all
        // of them.
        if (rows.Count == 0)
        {
            builder.AddMarkupContent(909, "<p class=\"cb-empty\">No movements yet</p>");
        }
        else
        {
            builder.OpenElement(910, "ul");
            builder.AddAttribute(911, "class", "cs-tx-list");
            // At most PageRows rows until "Show all" is pressed; SetFilter resets that choice.
            foreach (var row in rows.Take(showAll ? int.MaxValue : PageRows))
            {
                builder.OpenElement(912, "li");
                builder.AddAttribute(913, "class", "cs-tx");

                builder.OpenElement(914, "span");
                builder.AddAttribute(915, "class", "cs-tx-dot " + DotClass(row.Type));
                builder.AddAttribute(916, "aria-hidden", "true");
                builder.CloseElement();

                builder.OpenElement(917, "span");
                builder.AddAttribute(918, "class", "cs-tx-info");
                builder.OpenElement(919, "span");
                builder.AddAttribute(920, "class", "cs-tx-type");
                builder.AddContent(921, Label(row.Type));
                builder.CloseElement();
                builder.OpenElement(922, "span");
                builder.AddAttribute(923, "class", "cs-tx-reason");
                builder.AddContent(924, SubLine(row));
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(925, "span");
                builder.AddAttribute(926, "class", "cs-tx-amount " + (row.Amount < 0 ? "is-out" : "is-in"));
                // Negative amounts get a minus sign and positives or zero a plus, with the
                // magnitude printed through Math.Abs.
                builder.AddContent(927, row.Amount < 0 ? "− " : "+ ");
                builder.AddContent(928, Money(Math.Abs(row.Amount)));
                builder.CloseElement();

                builder.OpenElement(929, "span");
                builder.AddAttribute(930, "class", "cs-tx-after");
                // The balance after this movement, from the backwards walk in LoadFromApi.
                builder.AddContent(931, Money(row.BalanceAfter));
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();

            // Appears only when rows were cut off, showing how many rows the current filter holds.
            if (!showAll && rows.Count > PageRows)
            {
                builder.OpenElement(932, "button");
                builder.AddAttribute(933, "type", "button");
                builder.AddAttribute(934, "class", "cb-linkbtn");
                builder.AddAttribute(935, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showAll = true));
                builder.AddContent(936, "Show all ");
                builder.AddContent(937, rows.Count);
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }

    private void RenderFilterTab(RenderTreeBuilder builder, LedgerFilter tab, string text, int count)
    {
        builder.OpenElement(950, "button");
        builder.AddAttribute(951, "type", "button");
        builder.AddAttribute(952, "class", "cb-tab");
        builder.AddAttribute(953, "role", "tab");
        // Marks the tab whose filter is active.
        builder.AddAttribute(954, "aria-selected", filter == tab);
        builder.AddAttribute(955, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetFilter(tab)));
        builder.AddContent(956, text);
        builder.OpenElement(957, "span");
        builder.AddAttribute(958, "class", "cb-tab-n");
        builder.AddContent(959, count);
        builder.CloseElement();
        builder.CloseElement();
    }

    // ── Rendering helpers ──────────────────────────────────────────────────

    private string Money(decimal v, int decimals = Decimals) =>
        currencySymbol + v.ToString($"N{decimals}", CultureInfo.CurrentCulture);

    /// <summary>
    /// One ledger row per backend transaction; BalanceAfter is computed in LoadFromApi, the rest is
    /// copied from the transaction.
    /// </summary>
    private sealed record LedgerRow(
        CashTransactionType Type, decimal Amount, decimal BalanceAfter,
        DateTime CreatedOn, string? By, string? Note, string? OrderNumber, string? ApprovedBy);

    /// <summary>
    /// Driver and delivery variants share the counter labels; any type not listed shows its enum
    /// name.
    /// </summary>
    private static string Label(CashTransactionType t) => t switch
    {
        CashTransactionType.DayOpened => "Drawer opened",
        CashTransactionType.Sale or CashTransactionType.DeliverySale => "Cash sale",
        CashTransactionType.Refund or CashTransactionType.DeliveryRefund => "Cash refund",
        CashTransactionType.Pickup or CashTransactionType.DriverPickup => "Cash drop",
        CashTransactionType.Drop or CashTransactionType.DriverDrop => "Cash added",
        CashTransactionType.AdvancePayment => "Cash advance",
        CashTransactionType.AdvanceChange => "Advance change returned",
        CashTransactionType.Expense => "Expense",
        CashTransactionType.DriverFloat => "Driver cash",
        CashTransactionType.DayClosed => "Drawer closed",
        _ => t.ToString(),
    };

    // Drawer state chrome — the movement's colour reads at a glance: opening/closing slate,
    // cash taken out or added accent, refunds amber, advances and expenses red, the rest green.
    private static string DotClass(CashTransactionType t) => t switch
    {
        CashTransactionType.DayOpened or CashTransactionType.DayClosed => "is-slate",
        CashTransactionType.Pickup or CashTransactionType.Drop
            or CashTransactionType.DriverPickup or CashTransactionType.DriverDrop => "is-accent",
        CashTransactionType.Refund or CashTransactionType.DeliveryRefund => "is-amber",
        CashTransactionType.AdvancePayment or CashTransactionType.Expense => "is-red",
        _ => "is-green",
    };

    /// <summary>
    /// Sub-line shown under a row's label: time, who created the movement, then the order number
    /// or, when there is none, the note, then the approver; for example "2:05 PM · creator · #1042
    /// · approved by approver".
    /// </summary>
    private static string SubLine(LedgerRow r)
    {
        // The time is always present, so the line is never empty even when every optional field is
        // blank.
        var parts = new List<string> { r.CreatedOn.ToLocalTime().ToString("h:mm tt") };
        if (!string.IsNullOrWhiteSpace(r.By)) parts.Add(r.By);
        if (!string.IsNullOrWhiteSpace(r.OrderNumber)) parts.Add($"#{r.OrderNumber}");
        else if (!string.IsNullOrWhiteSpace(r.Note)) parts.Add(r.Note);
        if (!string.IsNullOrWhiteSpace(r.ApprovedBy)) parts.Add($"approved by {r.ApprovedBy}");
        return string.Join(" · ", parts);
    }
}
