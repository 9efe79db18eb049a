using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
public class StartDay : ComponentBase
{
    private const string Self = "/cashier/start-day";

    [Inject] private PosSetupService PosSetupService { get; set; } = null!;
    [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = null!;
    [Inject] private ICashDrawerClient CashDrawerClient { get; set; } = null!;
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    private bool isLoading = true;
    private bool isBusy;
    private string currencySymbol = "$";
    private string? errorMessage;
    private PosSetupStatusDto? status;
    private BusinessDayOpenInfoDto? openInfo;
    private decimal countedFloat;
    private string? discrepancyNotes;
    private decimal startingAmount;

    private Guid BranchId => Guid.TryParse(AuthService.CurrentBranchId, out var id) ? id : Guid.Empty;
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
        if (status.RedirectUrl != Self)
        {
            Navigation.NavigateTo(status.RedirectUrl ?? "/dashboard");
            return;
        }

        if (openInfo == null && (status.BusinessDay.CanOpen || status.BusinessDay.IsOpen))
        {
            var info = await BusinessDayClient.GetOpenInfoAsync(BranchId);
            openInfo = info.Data;
            errorMessage = info.IsSuccess ? null : info.Errors.FirstOrDefault() ?? "Could not read the drawer float.";
            countedFloat = startingAmount = openInfo?.DrawerFloatTotal ?? 0;
        }
    }

    private async Task OpenBusinessDayAsync()
    {
        var differs = FloatDiffers;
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

        startingAmount = countedFloat;
        await ReadStatusAsync();
    }

    private async Task OpenDrawerAsync()
    {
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

    /// <summary>A call that throws is shown like a refusal, and the buttons are off while it runs.</summary>
    private async Task RunAsync(Func<Task> action)
    {
        isBusy = true;
        errorMessage = null;
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }
        isBusy = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 2);
        builder.AddComponentParameter(2, "Class", "pa-6");
        builder.AddComponentParameter(3, "Style", "max-width: 550px; margin: auto;");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(0);
            paper.AddComponentParameter(1, "Spacing", 3);
            paper.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderContent);
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        PageParts.Text(builder, 0, Typo.h5, "Start of day");
        if (isLoading)
        {
            builder.OpenComponent<MudProgressCircular>(1);
            builder.AddComponentParameter(2, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        PageParts.Text(builder, 3, Typo.body1, status?.Message ?? string.Empty);
        PageParts.Error(builder, 4, errorMessage ?? status?.BusinessDay.BlockedReason);
        if (openInfo == null || status == null)
        {
            return;
        }

        if (!status.BusinessDay.IsOpen)
        {
            PageParts.Text(builder, 5, Typo.subtitle1, $"Expected float: {currencySymbol}{openInfo.DrawerFloatTotal:0.000}");
            foreach (var d in openInfo.FloatDenominations)
            {
                builder.OpenRegion(6);
                PageParts.Text(builder, 0, Typo.body2, $"{d.Type} {d.Value:0.###} × {d.Count} = {d.Total:0.000}");
                builder.CloseRegion();
            }
            PageParts.Amount(this, builder, 7, "Counted float", countedFloat, value => countedFloat = value);
            if (FloatDiffers)
            {
                builder.OpenComponent<MudTextField<string>>(8);
                builder.AddComponentParameter(9, "Label", "Why does the count differ?");
                builder.AddComponentParameter(10, "Variant", Variant.Outlined);
                builder.AddComponentParameter(11, "Value", discrepancyNotes);
                builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<string>(this, value => discrepancyNotes = value));
                builder.CloseComponent();
            }
            PageParts.Button(this, builder, 13, "Open business day", isBusy, () => RunAsync(OpenBusinessDayAsync));
        }
        else if (!status.CashDrawer.HasOpenDrawer)
        {
            PageParts.Amount(this, builder, 14, "Starting amount", startingAmount, value => startingAmount = value);
            PageParts.Button(this, builder, 15, "Open drawer", isBusy, () => RunAsync(OpenDrawerAsync));
        }
    }
}

/// <summary>The few MudBlazor pieces the start- and end-of-day pages are built from.</summary>
internal static class PageParts
{
    public static void Text(RenderTreeBuilder builder, int sequence, Typo typo, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    public static void Error(RenderTreeBuilder builder, int sequence, string? message)
    {
        if (string.IsNullOrEmpty(message)) return;
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudAlert>(0);
        builder.AddComponentParameter(1, "Severity", Severity.Error);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, message)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    public static void Amount(object receiver, RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> changed)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNumericField<decimal>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Min", 0m);
        builder.AddComponentParameter(4, "Format", "0.000");
        builder.AddComponentParameter(5, "Immediate", true);
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(receiver, changed));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    public static void Button(object receiver, RenderTreeBuilder builder, int sequence, string text, bool disabled, Func<Task> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Filled);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        builder.AddComponentParameter(3, "Disabled", disabled);
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(receiver, onClick));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(button => button.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
