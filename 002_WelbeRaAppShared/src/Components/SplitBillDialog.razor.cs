/*
 * Holds the state and rules behind a dialog that splits an order's total among two or more guests,
 * either equally, by assigning items to guests, or by typed amounts. The parent supplies the order
 * and visibility, and OnParametersSet seeds the lookup tables. UI handlers then change the method,
 * guest count, item assignments and custom amounts, while CanConfirm gates ConfirmSplit.
 * ConfirmSplit turns the current state into a SplitBillResult and raises OnSplitConfirmed. Cancel
 * and Close both wipe the state through ResetForm.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.App.Shared.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelbeRa.App.Shared.Components;

public partial class SplitBillDialog
{
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public OrderDto? Order { get; set; }

    [Parameter]
    public EventCallback<SplitBillResult> OnSplitConfirmed { get; set; }

    private SplitMethod splitMethod = SplitMethod.Equal;
    /// <summary>
    /// Only ever cleared here, never set, so it stays null unless assigned elsewhere.
    /// </summary>
    private string? errorMessage;
    private int splitCount = 2;
    /// <summary>
    /// Entries survive across parameter updates and are only emptied by ResetForm, so a guest's
    /// choices persist while the dialog stays open.
    /// </summary>
    private Dictionary<Guid, int> itemAssignments = new(); // itemId -> guestNumber
    private Dictionary<int, decimal> customAmounts = new(); // guestNumber -> amount
    private string currencySymbol = "$";

    private DialogOptions dialogOptions = new()
    {
        CloseButton = true,
        MaxWidth = MaxWidth.Large,
        FullWidth = true,
        CloseOnEscapeKey = true
    };

    public enum SplitMethod
    {
        Equal,      // Split equally among guests
        ByItem,     // Assign items to specific guests
        Custom      // Enter custom amounts
    }

    public class SplitBillResult
    {
        public Guid OrderId { get; set; }
        public SplitMethod SplitMethod { get; set; }
        public int SplitCount { get; set; }
        public List<SplitPaymentInfo> Splits { get; set; } = new();
    }

    public class SplitPaymentInfo
    {
        public int GuestNumber { get; set; }
        public decimal Amount { get; set; }
        public List<Guid>? ItemIds { get; set; }
        public bool IsPaid { get; set; }
        public string? PaymentMethod { get; set; }
    }

    /// <summary>
    /// For Custom, the first splitCount amounts must sum to within one cent of the order total. For
    /// ByItem, the check only needs a non-empty map, which seeding already provides whenever the
    /// order has items.
    /// </summary>
    private bool CanConfirm
    {
        get
        {
            if (Order == null) return false;

            return splitMethod switch
            {
                SplitMethod.Equal => splitCount >= 2,
                SplitMethod.ByItem => splitCount >= 2 && itemAssignments.Count > 0,
                SplitMethod.Custom => splitCount >= 2 && Math.Abs(GetRemainingAmount()) < 0.01m,
                _ => false
            };
        }
    }

    protected override async Task OnInitializedAsync()
    {
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync(false);
    }

    /// <summary>
    /// Runs on every parameter update but only adds missing keys, so user edits survive re-renders.
    /// Every item starts on guest 1, and guests 1 to 6 start at zero.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (IsVisible && Order != null)
        {
            // Initialize item assignments
            if (Order.Items != null)
            {
                foreach (var item in Order.Items)
                {
                    if (!itemAssignments.ContainsKey(item.Id))
                    {
                        itemAssignments[item.Id] = 1;
                    }
                }
            }

            // Initialize custom amounts
            for (int i = 1; i <= 6; i++)
            {
                if (!customAmounts.ContainsKey(i))
                {
                    customAmounts[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Switching to Custom does not redistribute amounts; that happens only in SetSplitCount while
    /// Custom is active.
    /// </summary>
    private void SetSplitMethod(SplitMethod method)
    {
        splitMethod = method;
        errorMessage = null;
    }

    private void SetSplitCount(int count)
    {
        // No range check here, and CanConfirm rejects any count below 2.
        splitCount = count;

        // Items held by guests beyond the new count go back to guest 1.
        foreach (var itemId in itemAssignments.Where(x => x.Value > count).Select(x => x.Key).ToList())
        {
            itemAssignments[itemId] = 1;
        }
        
        if (splitMethod == SplitMethod.Custom && Order != null)
        {
            // Auto-distribute evenly for custom split
            var amountPerSplit = Math.Round(Order.TotalAmount / splitCount, 2);
            // Worked example: a total of 10.00 over 3 guests rounds to 3.33 each, which sums to
            // 9.99, so the adjustment below gives guest 3 the missing 0.01 and makes it 3.34.
            for (int i = 1; i <= splitCount; i++)
            {
                customAmounts[i] = amountPerSplit;
            }
            
            // Adjust last one to account for rounding
            var total = customAmounts.Take(splitCount).Sum(x => x.Value);
            if (total != Order.TotalAmount)
            {
                customAmounts[splitCount] += (Order.TotalAmount - total);
            }
        }
    }

    private decimal GetEqualSplitAmount()
    {
        // Returns zero when there is no order or fewer than two guests, matching the minimum
        // CanConfirm enforces.
        if (Order == null || splitCount < 2) return 0;
        return Math.Round(Order.TotalAmount / splitCount, 2);
    }

    private int GetItemAssignment(Guid itemId)
    {
        // Items missing from the map count as guest 1's, matching the seeding in OnParametersSet.
        return itemAssignments.TryGetValue(itemId, out var guest) ? guest : 1;
    }

    private void AssignItemToGuest(Guid itemId, int guestNumber)
    {
        itemAssignments[itemId] = guestNumber;
    }

    /// <summary>
    /// Sums the line totals of the guest's items, then adds tax in proportion to that share of the
    /// subtotal. Example: items of 30 against a subtotal of 60 with tax of 6 give a ratio of 0.5,
    /// so the guest owes 33.00. Tax is skipped when the subtotal or tax is zero, which also avoids
    /// dividing by zero.
    /// </summary>
    private decimal GetGuestTotal(int guestNumber)
    {
        if (Order?.Items == null) return 0;
        
        var total = Order.Items
            .Where(i => GetItemAssignment(i.Id) == guestNumber)
            .Sum(i => i.Total);
        
        // Add proportional tax
        if (Order.Subtotal > 0 && Order.TaxAmount > 0)
        {
            var ratio = total / Order.Subtotal;
            total += Order.TaxAmount * ratio;
        }
        
        return Math.Round(total, 2);
    }

    private decimal GetCustomAmount(int guestNumber)
    {
        return customAmounts.TryGetValue(guestNumber, out var amount) ? amount : 0;
    }

    private void SetCustomAmount(int guestNumber, decimal amount)
    {
        customAmounts[guestNumber] = amount;
    }

    private decimal GetTotalCustomAmount()
    {
        return customAmounts.Take(splitCount).Sum(x => x.Value);
    }

    private decimal GetRemainingAmount()
    {
        if (Order == null) return 0;
        return Order.TotalAmount - GetTotalCustomAmount();
    }

    private async Task Cancel()
    {
        // The reset runs before the parent is told, so reopening starts from defaults.
        ResetForm();
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
    }

    private async Task ConfirmSplit()
    {
        if (!CanConfirm || Order == null) return;

        var splits = new List<SplitPaymentInfo>();

        switch (splitMethod)
        {
            case SplitMethod.Equal:
                var equalAmount = GetEqualSplitAmount();
                // The last guest takes whatever the earlier rounded shares leave. With 10.00 over
                // 3 guests, guests 1 and 2 pay 3.33 and guest 3 pays the remaining 3.34, so the
                // splits always add up to the exact total.
                var remaining = Order.TotalAmount;
                for (int guest = 1; guest <= splitCount; guest++)
                {
                    var amount = (guest == splitCount) ? remaining : equalAmount;
                    splits.Add(new SplitPaymentInfo
                    {
                        GuestNumber = guest,
                        Amount = amount
                    });
                    remaining -= equalAmount;
                }
                break;

            case SplitMethod.ByItem:
                for (int guest = 1; guest <= splitCount; guest++)
                {
                    var guestTotal = GetGuestTotal(guest);
                    // Guests with nothing assigned are left out, so Splits can hold fewer entries
                    // than SplitCount.
                    if (guestTotal > 0)
                    {
                        splits.Add(new SplitPaymentInfo
                        {
                            GuestNumber = guest,
                            Amount = guestTotal,
                            ItemIds = itemAssignments
                                .Where(x => x.Value == guest)
                                .Select(x => x.Key)
                                .ToList()
                        });
                    }
                }
                break;

            case SplitMethod.Custom:
                for (int guest = 1; guest <= splitCount; guest++)
                {
                    var amount = GetCustomAmount(guest);
                    // Zero or negative amounts produce no split entry.
                    if (amount > 0)
                    {
                        splits.Add(new SplitPaymentInfo
                        {
                            GuestNumber = guest,
                            Amount = amount
                        });
                    }
                }
                break;
        }

        var result = new SplitBillResult
        {
            OrderId = Order.Id,
            SplitMethod = splitMethod,
            SplitCount = splitCount,
            Splits = splits
        };

        // The dialog neither resets nor hides itself after confirming, so the handler is left to
        // close it.
        await OnSplitConfirmed.InvokeAsync(result);
    }

    /// <summary>
    /// Unlike Cancel, this does not raise IsVisibleChanged, so the parent's bound value is not
    /// updated.
    /// </summary>
    public void Close()
    {
        ResetForm();
        IsVisible = false;
    }

    private void ResetForm()
    {
        splitMethod = SplitMethod.Equal;
        splitCount = 2;
        // Emptying the maps lets the next OnParametersSet reseed them from the incoming order.
        itemAssignments.Clear();
        customAmounts.Clear();
        errorMessage = null;
    }
}
