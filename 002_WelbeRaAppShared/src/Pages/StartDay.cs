/*
 * Walks the terminal's branch through start of day: opening the business day with a counted float,
 * then opening a cash drawer. Each step reads the setup status again through ReadStatusAsync. That
 * method navigates away as soon as the status's redirect points anywhere but this page, so the
 * page only shows the step still due. Rendering is built by hand with the DayPage helpers Text,
 * Error, Amount and Button, and button actions run through RunAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.Shared.Models.POS.Setup;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Start of day: opens the branch's business day with the counted drawer float, then the cash
/// drawer, following the setup status of <see cref="PosSetupService"/>; once the status points
/// past this page, the page goes where it points.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/cashier/start-day")]
[Route("/pos/operational-setup")]
public class StartDay : DayPage
{
    /// <summary>
    /// The status's redirect is compared with this exact path as a plain string, and only a match
    /// keeps the page open.
    /// </summary>
    private const string Self = "/cashier/start-day";

    [Inject] private PosSetupService PosSetupService { get; set; } = null!;
    [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = null!;
    [Inject] private ICashDrawerClient CashDrawerClient { get; set; } = null!;
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    private PosSetupStatusDto? status;
    private BusinessDayOpenInfoDto? openInfo;
    private decimal countedFloat;
    private string? discrepancyNotes;
    private decimal startingAmount;

    /// <summary>
    /// An unparseable branch id becomes Guid.Empty, which is still passed to the clients.
    /// </summary>
    private Guid BranchId => Guid.TryParse(AuthService.CurrentBranchId, out var id) ? id : Guid.Empty;
    /// <summary>
    /// False until the expected float has been read. E.g. expected 100.000 and counted 95.500 make
    /// it true, which shows the notes field.
    /// </summary>
    private bool FloatDiffers => openInfo != null && countedFloat != openInfo.DrawerFloatTotal;

    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        await RunAsync(ReadStatusAsync);
        isLoading = false;
    }

    /// <summary>
    /// Reads the status again; the float to count is read while a day or a drawer is still to be
    /// opened here.
    /// </summary>
    private async Task ReadStatusAsync()
    {
        status = await PosSetupService.GetSetupStatusAsync();
        // A null redirect also differs from Self and leads to the dashboard.
        if (status.RedirectUrl != Self)
        {
            Navigation.NavigateTo(status.RedirectUrl ?? "/dashboard");
            return;
        }

        // Read only once, so later status reads keep the first float and any amounts the user has
        // typed.
        if (openInfo == null && (status.BusinessDay.CanOpen || status.BusinessDay.IsOpen))
        {
            var info = await BusinessDayClient.GetOpenInfoAsync(BranchId);
            openInfo = info.Data;
            errorMessage = info.IsSuccess ? null : info.Errors.FirstOrDefault() ?? "Could not read the drawer float.";
            // Both the counted float and the drawer's starting amount start at the expected total,
            // or at 0 when it could not be read.
            countedFloat = startingAmount = openInfo?.DrawerFloatTotal ?? 0;
        }
    }

    private async Task OpenBusinessDayAsync()
    {
        var differs = FloatDiffers;
        // The opening balance is the expected float when it is known, and a different count is
        // sent separately as the actual amount with its notes. E.g. expected 100, counted 95:
        // opening balance 100, a discrepancy flagged, actual amount 95.
        var result = await BusinessDayClient.OpenBusinessDayAsync(BranchId, new OpenBusinessDayRequest
        {
            OpeningCashBalance = openInfo?.DrawerFloatTotal ?? countedFloat,
            FloatVerified = true,
            HasFloatDiscrepancy = differs,
            ActualFloatAmount = differs ? countedFloat : null,
            FloatDiscrepancyNotes = differs ? discrepancyNotes : null
        });
        if (!result.IsSuccess)
        {
            errorMessage = result.Errors.FirstOrDefault() ?? "The business day could not be opened.";
            return;
        }

        // The drawer's starting amount follows the counted float, not the expected one.
        startingAmount = countedFloat;
        // Reading the status again either moves on to the drawer step or navigates away.
        await ReadStatusAsync();
    }

    private async Task OpenDrawerAsync()
    {
        // An unparseable user id is sent as Guid.Empty.
        var result = await CashDrawerClient.OpenForBranchAsync(new OpenCashDrawerRequest
        {
            BranchId = BranchId,
            AssignedEmployeeId = Guid.TryParse(AuthService.UserId, out var userId) ? userId : Guid.Empty,
            StartingAmount = startingAmount
        });
        if (!result.IsSuccess)
        {
            errorMessage = result.Errors.FirstOrDefault() ?? "The cash drawer could not be opened.";
            return;
        }

        await ReadStatusAsync();
    }

    protected override string Title => "Start of day";

    protected override void RenderContent(RenderTreeBuilder builder)
    {
        Text(builder, 3, Typo.body1, status?.Message ?? string.Empty);
        Error(builder, 4, errorMessage ?? status?.BusinessDay.BlockedReason);
        // Nothing below the message and error renders until both the status and the float info
        // exist.
        if (openInfo == null || status == null)
        {
            return;
        }

        // The day step comes first; the drawer step shows only once the day is open and no drawer
        // is.
        if (!status.BusinessDay.IsOpen)
        {
            Text(builder, 5, Typo.subtitle1, $"Expected float: {currencySymbol}{openInfo.DrawerFloatTotal:0.000}");
            foreach (var d in openInfo.FloatDenominations)
            {
                // A region for each denomination keeps the fixed sequence number 0 unique within
                // each pass of the loop.
                builder.OpenRegion(6);
                Text(builder, 0, Typo.body2, $"{d.Type} {d.Value:0.###} × {d.Count} = {d.Total:0.000}");
                builder.CloseRegion();
            }
            Amount(builder, 7, "Counted float", countedFloat, value => countedFloat = value);
            // The reason field appears only while the count differs from the expected float.
            if (FloatDiffers)
            {
                builder.OpenComponent<MudTextField<string>>(8);
                builder.AddComponentParameter(9, "Label", "Why does the count differ?");
                builder.AddComponentParameter(10, "Variant", Variant.Outlined);
                builder.AddComponentParameter(11, "Value", discrepancyNotes);
                builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<string>(this, value => discrepancyNotes = value));
                builder.CloseComponent();
            }
            Button(builder, 13, "Open business day", isBusy, () => RunAsync(OpenBusinessDayAsync));
        }
        else if (!status.CashDrawer.HasOpenDrawer)
        {
            Amount(builder, 14, "Starting amount", startingAmount, value => startingAmount = value);
            Button(builder, 15, "Open drawer", isBusy, () => RunAsync(OpenDrawerAsync));
        }
    }
}
