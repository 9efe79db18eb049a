/*
 * Loads one order and the branch's active payment methods, then takes payments or a void. Loading
 * decides the route: an order held in the offline order book is used as held when the API is down
 * or the order has unsent changes; otherwise the server copy is fetched. The Offline property then
 * sends payments and voids to the order book. Once a payment goes through offline, the page stays
 * offline for that order. A split stores its part amounts in parts, which Pay uses from front to
 * back. A fully paid or voided order prints a slip and returns to the new-order page.
 */
using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using WelbeRa.Shared.Models.POS.UserPin;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Takes payment for one order, whole or split into parts, or voids it. An order with changes
/// still held on the till, and any order while the API cannot be reached, is paid and voided
/// through <see cref="OfflineOrderBook"/>; any other through the server.
/// </summary>
[Layout(typeof(MainLayout))]
[Route("/payment/{OrderId:guid}")]
public partial class Payment
{
    [Parameter] public Guid OrderId { get; set; }

    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] NavigationManager Navigation { get; set; } = default!;
    [Inject] AuthService AuthService { get; set; } = default!;
    [Inject] CurrencyService CurrencyService { get; set; } = default!;
    [Inject] ConnectivityService Connectivity { get; set; } = default!;
    [Inject] OfflineOrderBook OfflineOrders { get; set; } = default!;
    [Inject] OfflineSignInStore OfflineSignIn { get; set; } = default!;
    [Inject] BranchDataCache BranchData { get; set; } = default!;
    [Inject] IOrderClient OrderClient { get; set; } = default!;
    [Inject] IUserPinClient UserPinClient { get; set; } = default!;
    [Inject] OrderPrintService PrintService { get; set; } = default!;

    bool isLoading = true;
    bool isPaying;
    /// <summary>The order has changes held on this till that the server has not had yet.</summary>
    bool onTill;
    /// <summary>
    /// Recomputed on each use, so a connection lost after loading still turns payments and voids
    /// offline.
    /// </summary>
    bool Offline => onTill || !Connectivity.IsApiReachable;
    OrderDto? order;
    List<PaymentMethodDto> methods = new();
    PaymentMethodDto? method;
    decimal amount;
    string? errorMessage;

    /// <summary>The amounts of a split still to pay, the next one first.</summary>
    List<decimal> parts = new();
    bool showSplit;
    bool showVoid;
    VoidOrderDialog? voidDialog;

    protected override async Task OnInitializedAsync()
    {
        try
        {
            await CurrencyService.GetCurrencySymbolAsync();
            var held = await OfflineOrders.GetOrderAsync(OrderId);
            // A held order with no unsent changes is used from the till only while the API is
            // unreachable; when it can be reached, the server copy is fetched instead.
            onTill = held is not null && (!Connectivity.IsApiReachable || await OfflineOrders.HasUnsentChangesAsync(OrderId));
            if (onTill)
            {
                order = held;
            }
            else
            {
                var result = await OrderClient.GetOrderByIdAsync(OrderId);
                order = result.Data;
                // A failed load leaves order null, and then Pay and the void do nothing.
                errorMessage = result.IsSuccess ? null : result.Errors.FirstOrDefault() ?? "The order could not be loaded.";
            }

            // Without a branch id no methods load, so method stays null and Pay returns early.
            if (Guid.TryParse(AuthService.CurrentBranchId, out var branchId))
                methods = (await BranchData.GetPaymentMethodsAsync(branchId))?.Value
                    .Where(m => m.IsActive).OrderBy(m => m.DisplayOrder).ToList() ?? new();
            // The default method is preselected, else the first in display order.
            method = methods.FirstOrDefault(m => m.IsDefault) ?? methods.FirstOrDefault();
            // The amount starts as the whole balance due.
            amount = order?.BalanceDue ?? 0;
        }
        finally
        {
            isLoading = false;
        }
    }

    async Task Pay()
    {
        if (order is null || method is null) return;
        isPaying = true;
        errorMessage = null;
        try
        {
            if (Offline)
            {
                order = await OfflineOrders.TakePaymentAsync(order, method, amount);
                // After an offline payment the order's state lives on the till, so later payments
                // for it also go offline.
                onTill = true;
            }
            else
            {
                var result = await OrderClient.AddOrderPaymentAsync(order.Id,
                    new AddOrderPaymentRequest { PaymentMethodId = method.Id, Amount = amount });
                // A failure returns before the split part is dropped, so the same amount can be
                // tried again.
                if (!result.IsSuccess || result.Data is null)
                {
                    errorMessage = result.Errors.FirstOrDefault() ?? "The payment was not taken.";
                    return;
                }
                order = result.Data;
            }
        }
        catch (OfflineUnavailableException ex)
        {
            errorMessage = ex.Message;
            return;
        }
        finally
        {
            isPaying = false;
        }

        // Reached only after a successful payment. The paid part is dropped, and the next part, or
        // else the balance due, becomes the amount. E.g. parts [30, 20]: after paying 30 the
        // amount becomes 20, and after paying 20 it falls back to the balance due.
        if (parts.Count > 0) parts.RemoveAt(0);
        amount = parts.Count > 0 ? parts[0] : order.BalanceDue;
        // Only a fully paid order prints a receipt and leaves; a partly paid one stays here for
        // the next payment.
        if (!order.IsPaid) return;

        var printed = await PrintService.PrintOrderReceiptAsync(order);
        // A failed print still counts as paid and is shown as a warning.
        Snackbar.Add(printed.Success ? "Paid; receipt printed" : printed.ErrorMessage ?? "Paid; the receipt did not print",
            printed.Success ? Severity.Success : Severity.Warning);
        Navigation.NavigateTo("/new-order");
    }

    /// <summary>Each part of the split is then paid in turn, the first one now.</summary>
    void OnSplitConfirmed(SplitBillDialog.SplitBillResult result)
    {
        parts = result.Splits.Select(s => s.Amount).ToList();
        // FirstOrDefault with a default: an empty split keeps the balance due as the amount.
        amount = parts.FirstOrDefault(order?.BalanceDue ?? 0);
        showSplit = false;
    }

    async Task OnVoidConfirmed(VoidOrderDialog.VoidOrderResult result)
    {
        if (order is null) return;
        string? approvedBy = null;
        // The assignment sits inside the condition. A PIN given with the void must match an
        // approver, and approvedBy keeps that name for the void slip; a void without a PIN goes
        // ahead with no approver.
        if (result.ManagerPin is { } pin && (approvedBy = await ApproverAsync(pin)) is null)
        {
            voidDialog?.SetError("The manager PIN is not correct.");
            return;
        }

        try
        {
            if (Offline)
            {
                order = await OfflineOrders.CancelOrderAsync(order, result.Reason);
                onTill = true;
            }
            else
            {
                // The result data of the server void is not read, so the slip prints from the
                // order as it was loaded.
                var voided = await OrderClient.VoidOrderAsync(order.Id, new VoidOrderRequest { Reason = result.Reason });
                if (!voided.IsSuccess)
                {
                    voidDialog?.SetError(voided.Errors.FirstOrDefault() ?? "The order was not voided.");
                    return;
                }
            }
        }
        catch (OfflineUnavailableException ex)
        {
            voidDialog?.SetError(ex.Message);
            return;
        }

        voidDialog?.Close();
        showVoid = false;
        // A void with no reason prints an empty reason.
        var printed = await PrintService.PrintVoidReceiptAsync(order, result.Reason ?? "", AuthService.UserName, approvedBy);
        Snackbar.Add(printed.Success ? "Order voided" : printed.ErrorMessage ?? "Order voided; the slip did not print",
            printed.Success ? Severity.Success : Severity.Warning);
        Navigation.NavigateTo("/new-order");
    }

    /// <summary>
    /// The name of the branch manager whose PIN this is, or null: checked with the server, or
    /// offline against the approvers stored on the till, as the manager PIN dialog checks it.
    /// </summary>
    async Task<string?> ApproverAsync(string pin)
    {
        // With no branch id, no approver can match.
        if (!Guid.TryParse(AuthService.CurrentBranchId, out var branchId)) return null;
        if (!Connectivity.IsApiReachable)
        {
            // Offline, each approver stored on the till for this branch and permission set is
            // tried with the PIN until one signs in.
            foreach (var approver in await OfflineSignIn.GetApproversAsync(branchId, PermissionService.VoidOrderApprovers))
                if ((await OfflineSignIn.VerifyUserAsync(approver.UserId, pin, branchId)).Status == OfflineSignInStore.Status.SignedIn)
                    return approver.DisplayName;
            return null;
        }

        // Online, every branch manager is checked in turn, one server call each, stopping at the
        // first valid match. A null list counts as no managers, and the user name from the check
        // is preferred over the manager's full name.
        foreach (var manager in (await UserPinClient.GetBranchManagersAsync(branchId)).Data ?? new())
        {
            var check = await UserPinClient.VerifyManagerPinAsync(
                new VerifyManagerPinRequest { UserId = manager.UserId, BranchId = branchId, Pin = pin });
            if (check.Data?.IsValid == true) return check.Data.UserName ?? manager.FullName;
        }
        return null;
    }
}
