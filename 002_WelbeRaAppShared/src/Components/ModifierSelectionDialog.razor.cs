/*
 * Code-behind for a modifier-picking dialog. Each time the dialog goes from hidden to visible, it
 * rebuilds per-group selection sets from InitialSelection or from each modifier's IsDefault flag,
 * capped at the group's MaxSelection. Taps then edit those sets, using radio rules when
 * MaxSelection is 1 and capped checkbox rules otherwise. CanConfirm and TotalModifierPrice read
 * the same sets. Confirm turns the selected ids into modifier DTOs, closes the dialog through
 * IsVisibleChanged and then hands the list to OnConfirmed, while Cancel closes it and then fires
 * OnCancelled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroups;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using System.Linq;

namespace WelbeRa.App.Shared.Components;

public partial class ModifierSelectionDialog
{
    [Inject] private WelbeRa.App.Shared.Services.CurrencyService CurrencyService { get; set; } = default!;

    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public MenuItemDto? Item { get; set; }
    [Parameter] public List<MenuItemModifierGroupDetailDto> ModifierGroups { get; set; } = new();
    [Parameter] public EventCallback<List<MenuItemModifierDto>> OnConfirmed { get; set; }
    [Parameter] public EventCallback OnCancelled { get; set; }
    /// <summary>
    /// When set, overrides the per-modifier IsDefault pre-selection. Used to
    /// pre-populate the dialog when re-editing an item already in the
    /// cart. Ignored when null (fresh selection).
    /// </summary>
    [Parameter] public IReadOnlyCollection<Guid>? InitialSelection { get; set; }

    /// <summary>
    /// Maps each ModifierGroupId to the modifier ids chosen in that group, and is replaced
    /// wholesale each time the dialog opens.
    /// </summary>
    private Dictionary<Guid, HashSet<Guid>> selections = new();
    /// <summary>
    /// Visibility seen on the previous parameter set, used to detect the closed-to-open transition.
    /// </summary>
    private bool wasVisible;
    private string currencySymbol = "";

    private MudBlazor.DialogOptions dialogOptions = new()
    {
        CloseButton = false,
        MaxWidth = MudBlazor.MaxWidth.Large,
        FullWidth = true,
        CloseOnEscapeKey = true
    };

    protected override async Task OnInitializedAsync()
    {
        var symbol = await CurrencyService.GetCurrencySymbolAsync();
        currencySymbol = symbol ?? "";
    }

    protected override void OnParametersSet()
    {
        // Selections are rebuilt only when the dialog opens, so a parent re-render while it is
        // open keeps the user's picks.
        if (IsVisible && !wasVisible)
            InitSelections();
        // Recorded after the check so the next call compares against this call's visibility.
        wasVisible = IsVisible;
    }

    private void InitSelections()
    {
        selections = new Dictionary<Guid, HashSet<Guid>>();
        foreach (var group in ModifierGroups)
        {
            // InitialSelection is shared by all groups, so a group only picks up the ids among its
            // own modifiers. A MaxSelection of 0 or less means no cap; with MaxSelection 2 and
            // three matches, the first two in Modifiers order are kept.
            var defaults = group.Modifiers
                .Where(m => InitialSelection != null
                    ? InitialSelection.Contains(m.Id)
                    : m.IsDefault)
                .Take(group.MaxSelection > 0 ? group.MaxSelection : int.MaxValue)
                .Select(m => m.Id);
            selections[group.ModifierGroupId] = new HashSet<Guid>(defaults);
        }
    }

    private bool IsModifierSelected(MenuItemModifierGroupDetailDto group, Guid modId) =>
        selections.TryGetValue(group.ModifierGroupId, out var set) && set.Contains(modId);

    private bool IsAtMax(MenuItemModifierGroupDetailDto group)
    {
        // A MaxSelection of 1 is handled as a radio swap in ToggleModifier, and 0 or less means
        // unlimited, so neither ever counts as full.
        if (group.MaxSelection <= 1) return false;
        // With MaxSelection 3 and three ids selected this returns true, and further picks are
        // ignored until one is removed.
        return (selections.TryGetValue(group.ModifierGroupId, out var set) ? set.Count : 0)
               >= group.MaxSelection;
    }

    private void ToggleModifier(MenuItemModifierGroupDetailDto group, MenuItemModifierDto mod)
    {
        // Creates the set on demand for a group that had no entry when selections were built.
        if (!selections.ContainsKey(group.ModifierGroupId))
            selections[group.ModifierGroupId] = new HashSet<Guid>();

        var current = selections[group.ModifierGroupId];

        if (group.MaxSelection == 1)
        {
            // Radio — selecting one replaces any other selection in the group.
            if (current.Contains(mod.Id))
            {
                current.Clear(); // deselect — only when explicitly tapping the already-selected one
                return;
            }
            current.Clear();
            current.Add(mod.Id);
        }
        else
        {
            // Removing a pick always succeeds, while adding one is refused once the group is at
            // its cap.
            if (current.Contains(mod.Id))
                current.Remove(mod.Id);
            else if (!IsAtMax(group))
                current.Add(mod.Id);
        }
    }

    /// <summary>
    /// A group not marked required passes even when nothing is chosen, and a group with no set
    /// counts as zero picks.
    /// </summary>
    private bool CanConfirm => ModifierGroups
        .All(g => !g.IsRequired ||
                  (selections.TryGetValue(g.ModifierGroupId, out var set) ? set.Count : 0) >= g.MinSelection);

    private decimal TotalModifierPrice
    {
        get
        {
            // ToDictionary throws ArgumentException if the same modifier id appears in two groups.
            var allMods = ModifierGroups.SelectMany(g => g.Modifiers).ToDictionary(m => m.Id);
            // Ids not found among the current groups' modifiers are skipped, and each remaining id
            // is priced through MenuPricing.ChargedAdjustment.
            return selections.Values.SelectMany(set => set)
                .Where(id => allMods.ContainsKey(id))
                .Sum(id => WelbeRa.App.Shared.Services.MenuPricing.ChargedAdjustment(allMods[id]));
        }
    }

    private string GetSelectionHint(MenuItemModifierGroupDetailDto group)
    {
        // Min 2 and max 2 gives "Choose 2", min 1 and max 3 gives "1–3", min 0 and max 4 gives "Up
        // to 4", and max 0 gives an empty hint.
        if (group.MaxSelection == 1 && group.MinSelection == 1) return "Choose 1";
        if (group.MaxSelection == 1) return "Up to 1";
        if (group.MaxSelection > 0 && group.MinSelection == group.MaxSelection)
            return $"Choose {group.MinSelection}";
        if (group.MaxSelection > 0 && group.MinSelection > 0)
            return $"{group.MinSelection}–{group.MaxSelection}";
        if (group.MaxSelection > 0)
            return $"Up to {group.MaxSelection}";
        return "";
    }

    private async Task Confirm()
    {
        var allMods = ModifierGroups.SelectMany(g => g.Modifiers).ToDictionary(m => m.Id);
        var selected = selections.Values
            .SelectMany(set => set)
            .Where(id => allMods.ContainsKey(id))
            .Select(id => allMods[id])
            .ToList();

        // Visibility is reported as false before OnConfirmed runs, so the parent handles the list
        // after the close.
        await IsVisibleChanged.InvokeAsync(false);
        await OnConfirmed.InvokeAsync(selected);
    }

    private async Task Cancel()
    {
        await IsVisibleChanged.InvokeAsync(false);
        await OnCancelled.InvokeAsync();
    }
}
