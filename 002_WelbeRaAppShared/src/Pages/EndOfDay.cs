using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.Reports;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// End of day: the open day's Z figures, an X slip of the signed-in user's shift, and closing the
/// day with the counted cash once a manager has entered a PIN; the Z slip is printed after the
/// close, and the setup status then sends the till to start of day again.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/pos/end-of-day")]
public class EndOfDay : DayPage
{
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private PosSetupService PosSetupService { get; set; } = null!;
    [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = null!;
    [Inject] private IShiftClient ShiftClient { get; set; } = null!;
    [Inject] private IPosReportClient ReportClient { get; set; } = null!;
    [Inject] private OrderPrintService PrintService { get; set; } = null!;
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    private BusinessDayDto? day;
    private ZReportDto? report;
    private decimal actualCash;
    private bool showManagerPinDialog;

    private Guid BranchId => Guid.TryParse(AuthService.CurrentBranchId, out var id) ? id : Guid.Empty;
    private DateTime BusinessDate => (day?.BusinessDate ?? DateOnly.FromDateTime(DateTime.Today)).ToDateTime(TimeOnly.MinValue);

    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        await RunAsync(async () =>
        {
            var open = await BusinessDayClient.GetOpenBusinessDayAsync(BranchId);
            day = open.Data;
            errorMessage = open.IsSuccess ? null : open.Errors.FirstOrDefault() ?? "Could not read the business day.";
            if (day == null) return;
            var z = await ReportClient.GetZReportAsync(BranchId, BusinessDate);
            report = z.Data;
            errorMessage = z.IsSuccess ? null : z.Errors.FirstOrDefault() ?? "Could not read the day's report.";
        });
        isLoading = false;
    }

    private async Task PrintXReportAsync()
    {
        var shift = await ShiftClient.GetActiveShiftAsync(BranchId);
        if (shift.Data?.Id is not { } shiftId)
        {
            errorMessage = "You have no open shift to report on.";
            return;
        }

        var x = await ReportClient.GetXReportAsync(shiftId);
        if (!x.IsSuccess || x.Data == null)
        {
            errorMessage = x.Errors.FirstOrDefault() ?? "Could not read the X report.";
            return;
        }

        Printed(await PrintService.PrintXReportAsync(x.Data), "X report printed.");
    }

    private async Task OnManagerPinValidated(ManagerPinDialog.ManagerPinResult result)
    {
        if (!result.IsValid || result.ManagerUserId is not { } managerId || day?.Id is not { } dayId)
        {
            return;
        }

        await RunAsync(async () =>
        {
            var closed = await BusinessDayClient.CloseBusinessDayAsync(dayId, new CloseBusinessDayRequest
            {
                ActualCash = actualCash,
                ManagerUserId = managerId
            });
            if (!closed.IsSuccess)
            {
                errorMessage = closed.Errors.FirstOrDefault() ?? "The business day could not be closed.";
                return;
            }

            Snackbar.Add("Business day closed.", Severity.Success);
            var z = await ReportClient.GetZReportAsync(BranchId, BusinessDate);
            if (z.IsSuccess && z.Data != null)
                Printed(await PrintService.PrintZReportAsync(z.Data), "Z report printed.");
            else
                Snackbar.Add(z.Errors.FirstOrDefault() ?? "Could not read the Z report.", Severity.Error);

            var next = await PosSetupService.GetSetupStatusAsync();
            Navigation.NavigateTo(next.RedirectUrl ?? "/dashboard");
        });
    }

    private void Printed(PrintResult result, string done) =>
        Snackbar.Add(result.Success ? done : result.ErrorMessage ?? "Printing failed.", result.Success ? Severity.Success : Severity.Error);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        base.BuildRenderTree(builder);
        builder.OpenComponent<ManagerPinDialog>(5);
        builder.AddComponentParameter(6, "Title", "Close Business Day");
        builder.AddComponentParameter(7, "Message", "Select a manager and enter their PIN to close the business day.");
        builder.AddComponentParameter(8, "OnValidated", EventCallback.Factory.Create<ManagerPinDialog.ManagerPinResult>(this, OnManagerPinValidated));
        builder.AddComponentParameter(9, "IsVisible", showManagerPinDialog);
        builder.AddComponentParameter(10, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => showManagerPinDialog = value));
        builder.CloseComponent();
    }

    protected override string Title => "End of day";

    protected override void RenderContent(RenderTreeBuilder builder)
    {
        Error(builder, 3, errorMessage);
        if (day == null)
        {
            Text(builder, 4, Typo.body1, "No business day is open at this branch.");
            return;
        }

        Text(builder, 5, Typo.subtitle1, $"{day.DayNumber} · {day.BusinessDate:dd/MM/yyyy}");
        if (report != null)
        {
            Text(builder, 6, Typo.body1, $"Orders: {report.TotalOrders}");
            Text(builder, 7, Typo.body1, $"Net sales: {currencySymbol}{report.NetSales:0.000}");
            Text(builder, 8, Typo.body1, $"Expected cash: {currencySymbol}{report.CashReconciliation.ExpectedClosingCash:0.000}");
        }
        Button(builder, 9, "Print X report", isBusy, () => RunAsync(PrintXReportAsync));
        Amount(builder, 10, "Counted cash", actualCash, value => actualCash = value);
        Button(builder, 11, "Close business day", isBusy, () =>
        {
            showManagerPinDialog = true;
            return Task.CompletedTask;
        });
    }
}
