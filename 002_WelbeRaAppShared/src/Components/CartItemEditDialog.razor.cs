/*
 * Edits one cart item in a MudBlazor dialog. When the dialog opens, the item's quantity, notes and
 * custom price are copied into private drafts, and the buttons change only those drafts. Save,
 * Remove and Cancel report back through callbacks and then close the dialog by raising
 * IsOpenChanged(false), so the parent's binding can update.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.App.Shared.Services;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;

namespace WelbeRa.App.Shared.Components;

public partial class CartItemEditDialog : ComponentBase
{
    /// <summary>Is dialog open?</summary>
    [Parameter]
    public bool IsOpen { get; set; }

    [Parameter]
    public EventCallback<bool> IsOpenChanged { get; set; }

    /// <summary>The cart item being edited.</summary>
    [Parameter]
    public CartItem? Item { get; set; }

    [Parameter]
    public string CurrencySymbol { get; set; } = "$";

    /// <summary>Allow price override.</summary>
    [Parameter]
    public bool AllowCustomPrice { get; set; }

    [Parameter]
    public EventCallback<CartItemEditResult> OnSave { get; set; }

    [Parameter]
    public EventCallback<Guid> OnRemove { get; set; }

    private bool visible;
    private int quantityDraft;
    private string? notesDraft;
    private decimal? customPriceDraft;

    private DialogOptions dialogOptions = new()
    {
        CloseButton = true,
        MaxWidth = MaxWidth.ExtraSmall,
        FullWidth = true
    };

    /// <summary>
    /// Drafts are loaded from Item only when the dialog opens, so a parent re-render while it is
    /// open keeps unsaved edits.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (IsOpen && !visible && Item is not null)
        {
            quantityDraft = Item.Quantity;
            notesDraft = Item.Notes;
            customPriceDraft = Item.CustomUnitPrice;
        }

        visible = IsOpen;
    }

    private void IncrementQty()
    {
        // Caps quantity at 999 from the buttons.
        if (quantityDraft < 999)
            quantityDraft++;
    }

    private void DecrementQty()
    {
        // Quantity cannot drop below 1 here; taking an item out goes through HandleRemove instead.
        if (quantityDraft > 1)
            quantityDraft--;
    }

    private async Task HandleSave()
    {
        if (Item is null) return;

        // A draft price equal to the list price is sent as null, so no override is stored. For
        // example, with a list price of 4.50 and a draft of 4.50, the result is null.
        var customPrice = customPriceDraft.HasValue && customPriceDraft.Value != Item.ListUnitPrice
            ? customPriceDraft
            : null;

        // Blank or whitespace-only notes become null; other notes are trimmed.
        await OnSave.InvokeAsync(new CartItemEditResult(
            Item.CartItemId,
            quantityDraft,
            string.IsNullOrWhiteSpace(notesDraft) ? null : notesDraft.Trim(),
            customPrice));

        await Close();
    }

    private async Task HandleRemove()
    {
        if (Item is null) return;
        await OnRemove.InvokeAsync(Item.CartItemId);
        await Close();
    }

    private async Task HandleCancel()
    {
        await Close();
    }

    private async Task Close()
    {
        // Clearing visible means the next OnParametersSet with IsOpen true reloads the drafts from
        // Item.
        visible = false;
        await IsOpenChanged.InvokeAsync(false);
    }

    public record CartItemEditResult(
        Guid CartItemId,
        int Quantity,
        string? Notes,
        decimal? CustomUnitPrice);
}
