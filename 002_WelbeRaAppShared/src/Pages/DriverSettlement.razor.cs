using System.Globalization;
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Drivers' cash of the open business day (the calendar date without one): what each driver took
/// in cash on the orders delivered, what has been handed in, and recording a hand-in. The server
/// refuses more than the driver still holds.
/// </summary>
[Layout(typeof(MainLayout))]
public partial class DriverSettlement
{
    [Inject] IDeliveryClient DeliveryClient { get; set; } = default!;
    [Inject] IBusinessDayClient BusinessDayClient { get; set; } = default!;
    [Inject] CurrencyService CurrencyService { get; set; } = default!;
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;

    DateTime date = DateTime.Today;
    List<DriverSettlementSummaryDto> drivers = new();
    List<DriverCashSettlementDto> records = new();
    DriverSettlementSummaryDto? selected;
    decimal amount;
    string? notes;
    string currencySymbol = "";
    bool isLoading = true;
    bool busy;
    string? errorMessage;

    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync(forceRefresh: false);
        try
        {
            if (Guid.TryParse(AuthService.CurrentBranchId, out var branchId)
                && await BusinessDayClient.GetOpenBusinessDayAsync(branchId) is { IsSuccess: true, Data: { } day })
                date = day.BusinessDate.ToDateTime(TimeOnly.MinValue);
            await LoadAsync();
        }
        catch (Exception ex)
        {
            errorMessage = $"Connection error: {ex.Message}";
            isLoading = false;
        }
    }

    async Task LoadAsync()
    {
        var summary = await DeliveryClient.GetSettlementSummaryAsync(date);
        var handedIn = await DeliveryClient.GetSettlementRecordsAsync(date);
        drivers = summary.Data ?? new();
        records = handedIn.Data ?? new();
        errorMessage = (summary.IsSuccess ? handedIn.Errors : summary.Errors).FirstOrDefault();
        isLoading = false;
    }

    /// <summary>Opens the hand-in form for the driver, the amount still held filled in.</summary>
    void Choose(DriverSettlementSummaryDto driver)
    {
        selected = driver;
        amount = driver.PendingAmount;
        notes = null;
    }

    async Task RecordAsync()
    {
        busy = true;
        var result = await DeliveryClient.RecordCashCollectionAsync(new RecordDriverCashCollectionRequest
        {
            DriverId = selected!.DriverId, SettlementDate = date, Amount = amount, Notes = notes
        });
        busy = false;
        if (!result.IsSuccess)
        {
            errorMessage = result.Errors.FirstOrDefault();
            return;
        }
        selected = null;
        await LoadAsync();
    }

    string Money(decimal v) => currencySymbol + v.ToString("N3", CultureInfo.CurrentCulture);
}
