/*
 * Renders, by hand through the render tree builder, a settings page where a user sets how many of
 * each of eight fixed denominations stay in a branch's drawer as permanent float, and turns float
 * verification on or off. On initialization it loads the currency symbol and the branch's saved
 * configuration, then merges the saved counts into the fixed denomination list. Edits change the
 * DenominationEntry objects in place through ValueChanged callbacks, and the totals are recomputed
 * from them on each render. Saving sends only rows with a positive count, together with the
 * verification flag, for the branch parsed from AuthService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Settings;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(MainLayout))]
[Route("/settings/drawer-float")]
public partial class DrawerFloatSettings : ComponentBase
{
    [Inject] private NavigationManager Navigation { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private IBranchPosSettingsClient BranchSettingsClient { get; set; } = null!;

    /// <summary>
    /// Starts true so that any render before loading finishes shows the progress bar instead of an
    /// empty table. LoadConfiguration clears it in its finally block.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// While true, the save button is disabled and shows a spinner. It is reset in
    /// SaveConfiguration's finally block, whether the save succeeds, fails or throws.
    /// </summary>
    private bool isSaving;
    /// <summary>
    /// Fallback used when the currency service returns null, or when loading throws before the
    /// symbol is fetched.
    /// </summary>
    private string currencySymbol = "$";
    /// <summary>
    /// LoadConfiguration also keeps this true when no saved configuration comes back, so
    /// verification is on unless a saved setting turns it off.
    /// </summary>
    private bool requireFloatVerification = true;
    /// <summary>
    /// Stays empty if there is no branch or loading throws. In that case the table renders only its
    /// header and a footer total of 0.000.
    /// </summary>
    private List<DenominationEntry> denominations = [];

    /// <summary>
    /// Fixed rows in descending value order, which is also the table order. Saved denominations
    /// whose value is not in this list are dropped when loading.
    /// </summary>
    private static readonly List<(decimal Value, string Type)> KwdDenominations =
    [
        (20m, "Bill"),
        (10m, "Bill"),
        (5m, "Bill"),
        (1m, "Bill"),
        (0.500m, "Bill"),
        (0.250m, "Bill"),
        (0.100m, "Coin"),
        (0.050m, "Coin")
    ];

    /// <summary>
    /// Recomputed on every access from the current counts. For example, 3 × 20 plus 4 × 0.250 gives
    /// 61.000.
    /// </summary>
    private decimal GrandTotal => denominations.Sum(d => d.Value * d.Count);

    /// <summary>
    /// Each section opens its own region, so sequence numbers inside a section can restart at 0
    /// without clashing with the other sections.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderHeader(builder);

        // While loading, only the header and an indeterminate progress bar render. The cards and
        // buttons appear on the render after LoadConfiguration clears the flag.
        if (isLoading)
        {
            builder.OpenComponent<MudProgressLinear>(1);
            builder.AddComponentParameter(2, "Indeterminate", true);
            builder.AddComponentParameter(3, "Color", Color.Primary);
            builder.AddComponentParameter(4, "Class", "mb-4");
            builder.CloseComponent();
            return;
        }

        RenderDenominationCard(builder);
        RenderVerificationCard(builder);
        RenderActions(builder);
    }

    /// <summary>
    /// Region 10 holds a row with a back arrow that calls GoBack, followed by the page title and
    /// subtitle.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenRegion(10);
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(3, "Spacing", 2);
        builder.AddComponentParameter(4, "Class", "mb-4");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudIconButton>(0);
            stack.AddComponentParameter(1, "Icon", Icons.Material.Filled.ArrowBack);
            stack.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            stack.AddComponentParameter(3, "Size", Size.Large);
            stack.CloseComponent();

            stack.OpenElement(4, "div");
            stack.OpenComponent<MudText>(5);
            stack.AddComponentParameter(6, "Typo", Typo.h5);
            stack.AddComponentParameter(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Drawer Float")));
            stack.CloseComponent();
            stack.OpenComponent<MudText>(8);
            stack.AddComponentParameter(9, "Typo", Typo.body2);
            stack.AddComponentParameter(10, "Color", Color.Secondary);
            stack.AddComponentParameter(11, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Configure permanent drawer float denominations")));
            stack.CloseComponent();
            stack.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Region 20 holds a card with an info alert and a table. The table's content is delegated to
    /// RenderDenominationTable.
    /// </summary>
    private void RenderDenominationCard(RenderTreeBuilder builder)
    {
        builder.OpenRegion(20);
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Class", "mb-4");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddComponentParameter(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudAlert>(0);
                content.AddComponentParameter(1, "Severity", Severity.Info);
                content.AddComponentParameter(2, "Class", "mb-4");
                content.AddComponentParameter(3, "Dense", true);
                content.AddComponentParameter(4, "ChildContent", (RenderFragment)(alert => alert.AddMarkupContent(0,
                    "Set the count for each denomination to keep in the drawer as permanent float.\r\n" +
                    "Cashiers verify this at start of day and leave it at end of day.")));
                content.CloseComponent();

                content.OpenComponent<MudSimpleTable>(5);
                content.AddComponentParameter(6, "Dense", true);
                content.AddComponentParameter(7, "Hover", true);
                content.AddComponentParameter(8, "Bordered", true);
                content.AddComponentParameter(9, "Striped", true);
                // The method group is cast to a RenderFragment, so the table body is rebuilt from
                // the current counts each time the table renders.
                content.AddComponentParameter(10, "ChildContent", (RenderFragment)RenderDenominationTable);
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Every row reuses sequence numbers 2 to 25. The diff matches rows by position, which works
    /// because the row order never changes after loading.
    /// </summary>
    private void RenderDenominationTable(RenderTreeBuilder table)
    {
        table.AddMarkupContent(0,
            "<thead><tr><th>Denomination</th><th>Type</th>" +
            "<th style=\"width: 120px;\">Count</th><th class=\"text-right\">Subtotal</th></tr></thead>");

        table.OpenElement(1, "tbody");
        foreach (var denom in denominations)
        {
            table.OpenElement(2, "tr");

            table.OpenElement(3, "td");
            table.AddAttribute(4, "class", "fw-bold");
            table.AddContent(5, currencySymbol);
            // F3 always prints three decimals, so 20 shows as 20.000 and 0.5 as 0.500, with the
            // currency symbol added as separate content just before the value.
            table.AddContent(6, denom.Value.ToString("F3"));
            table.CloseElement();

            table.OpenElement(7, "td");
            table.OpenComponent<MudChip<string>>(8);
            table.AddComponentParameter(9, "Size", Size.Small);
            // Rows typed "Bill" get a Success-coloured chip, and any other type, here "Coin", gets
            // Info.
            table.AddComponentParameter(10, "Color", denom.Type == "Bill" ? Color.Success : Color.Info);
            table.AddComponentParameter(11, "Variant", Variant.Outlined);
            table.AddComponentParameter(12, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, denom.Type)));
            table.CloseComponent();
            table.CloseElement();

            table.OpenElement(13, "td");
            table.OpenComponent<MudNumericField<int>>(14);
            // The field limits counts to 0 through 999, so a row's subtotal is at most 999 times
            // its value.
            table.AddComponentParameter(15, "Min", 0);
            table.AddComponentParameter(16, "Max", 999);
            table.AddComponentParameter(17, "Variant", Variant.Outlined);
            table.AddComponentParameter(18, "Margin", Margin.Dense);
            // Immediate makes the field push its value while the user types, so the subtotal and
            // grand total update without waiting for the field to lose focus.
            table.AddComponentParameter(19, "Immediate", true);
            table.AddComponentParameter(20, "Value", denom.Count);
            // The lambda captures this iteration's entry and writes the count straight into it.
            // Because the callback targets this component, the component re-renders afterwards and
            // refreshes the subtotal and total.
            table.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<int>(this, value => denom.Count = value));
            table.CloseComponent();
            table.CloseElement();

            table.OpenElement(22, "td");
            table.AddAttribute(23, "class", "text-right");
            table.AddContent(24, currencySymbol);
            // The subtotal is computed here, not stored. For example, 4 × 0.250 shows as 1.000.
            table.AddContent(25, (denom.Value * denom.Count).ToString("F3"));
            table.CloseElement();

            table.CloseElement();
        }
        table.CloseElement();

        // The label cell spans the first three columns, so the grand total lines up under the
        // Subtotal column.
        table.OpenElement(26, "tfoot");
        table.OpenElement(27, "tr");
        table.AddAttribute(28, "style", "background-color: var(--mud-palette-background-grey);");
        table.AddMarkupContent(29, "<td colspan=\"3\"><strong>Total Float</strong></td>");
        table.OpenElement(30, "td");
        table.AddAttribute(31, "class", "text-right");
        table.OpenElement(32, "strong");
        table.AddAttribute(33, "style", "font-size: 1.2rem;");
        table.AddContent(34, currencySymbol);
        table.AddContent(35, GrandTotal.ToString("F3"));
        table.CloseElement();
        table.CloseElement();
        table.CloseElement();
        table.CloseElement();
    }

    /// <summary>
    /// Region 30 holds a row with a caption on the left and the verification switch on the right.
    /// </summary>
    private void RenderVerificationCard(RenderTreeBuilder builder)
    {
        builder.OpenRegion(30);
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Class", "mb-4");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddComponentParameter(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudStack>(0);
                content.AddComponentParameter(1, "Row", true);
                content.AddComponentParameter(2, "Justify", Justify.SpaceBetween);
                content.AddComponentParameter(3, "AlignItems", AlignItems.Center);
                content.AddComponentParameter(4, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenElement(0, "div");
                    stack.OpenComponent<MudText>(1);
                    stack.AddComponentParameter(2, "Typo", Typo.subtitle1);
                    stack.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Require Float Verification")));
                    stack.CloseComponent();
                    stack.OpenComponent<MudText>(4);
                    stack.AddComponentParameter(5, "Typo", Typo.caption);
                    stack.AddComponentParameter(6, "Color", Color.Secondary);
                    stack.AddComponentParameter(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Cashiers must verify denominations when opening a business day")));
                    stack.CloseComponent();
                    stack.CloseElement();

                    stack.OpenComponent<MudSwitch<bool>>(8);
                    stack.AddComponentParameter(9, "Color", Color.Primary);
                    stack.AddComponentParameter(10, "Value", requireFloatVerification);
                    // Toggling only changes the local field. Nothing is sent to the server until
                    // Save Configuration is clicked.
                    stack.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => requireFloatVerification = value));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Region 40 holds Cancel and Save buttons aligned to the end of the row.
    /// </summary>
    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenRegion(40);
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Justify", Justify.FlexEnd);
        builder.AddComponentParameter(3, "Spacing", 2);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudButton>(0);
            stack.AddComponentParameter(1, "Variant", Variant.Outlined);
            stack.AddComponentParameter(2, "Color", Color.Default);
            // Cancel only navigates away, and unsaved edits are lost because they exist only in
            // this component's fields.
            stack.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            stack.AddComponentParameter(4, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Cancel")));
            stack.CloseComponent();

            stack.OpenComponent<MudButton>(5);
            stack.AddComponentParameter(6, "Variant", Variant.Filled);
            stack.AddComponentParameter(7, "Color", Color.Primary);
            stack.AddComponentParameter(8, "StartIcon", Icons.Material.Filled.Save);
            stack.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveConfiguration));
            stack.AddComponentParameter(10, "Disabled", isSaving);
            stack.AddComponentParameter(11, "ChildContent", (RenderFragment)(button =>
            {
                // The spinner renders before the label only while a save is in progress, alongside
                // the Disabled state set above.
                if (isSaving)
                {
                    button.OpenComponent<MudProgressCircular>(0);
                    button.AddComponentParameter(1, "Size", Size.Small);
                    button.AddComponentParameter(2, "Indeterminate", true);
                    button.AddComponentParameter(3, "Class", "me-2");
                    button.CloseComponent();
                }
                button.AddContent(4, "Save Configuration");
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadConfiguration();
    }

    /// <summary>
    /// Each step depends on the one before: the symbol is fetched first, then the branch is
    /// checked, and the saved configuration is fetched only for a parsable branch id.
    /// </summary>
    private async Task LoadConfiguration()
    {
        isLoading = true;

        try
        {
            // A null symbol from the service falls back to "$".
            currencySymbol = await CurrencyService.GetCurrencySymbolAsync(false) ?? "$";

            var branchIdStr = AuthService.CurrentBranchId;
            // A missing or non-GUID branch id stops loading with an error snackbar. The finally
            // block still clears isLoading, so the page shows an empty table.
            if (string.IsNullOrEmpty(branchIdStr) || !Guid.TryParse(branchIdStr, out var branchId))
            {
                Snackbar.Add("No branch configured", Severity.Error);
                return;
            }

            var result = await BranchSettingsClient.GetDrawerFloatConfigAsync(branchId);
            // An unsuccessful result or null data is treated as having no saved counts rather than
            // as an error, so no snackbar is shown and every count starts at 0.
            var savedDenominations = result.IsSuccess && result.Data != null
                ? result.Data.Denominations
                : [];
            requireFloatVerification = result.IsSuccess && result.Data != null
                ? result.Data.RequireFloatVerification
                : true;

            // Build entries from standard KWD denominations, filling in saved counts
            denominations = KwdDenominations.Select(d =>
            {
                // The first saved item whose value equals this denomination supplies the count.
                // Decimal equality ignores scale, so a saved 0.5 matches 0.500. Denominations with
                // no match get 0.
                var saved = savedDenominations.FirstOrDefault(s => s.Value == d.Value);
                return new DenominationEntry
                {
                    Value = d.Value,
                    Type = d.Type,
                    Count = saved?.Count ?? 0
                };
            }).ToList();
        }
        catch (Exception ex)
        {
            // Only the exception message is shown. If the error occurs before the list is built,
            // denominations keeps its previous value, which is empty on first load.
            Snackbar.Add("Failed to load configuration: " + ex.Message, Severity.Error);
        }
        finally
        {
            isLoading = false;
        }
    }

    private async Task SaveConfiguration()
    {
        isSaving = true;

        try
        {
            var branchIdStr = AuthService.CurrentBranchId;
            // This is the same branch check as in loading, repeated because the current branch is
            // read again at save time rather than cached.
            if (string.IsNullOrEmpty(branchIdStr) || !Guid.TryParse(branchIdStr, out var branchId))
            {
                Snackbar.Add("No branch configured", Severity.Error);
                return;
            }

            // Rows with a count of 0 are left out. If every count is 0, an empty denomination list
            // is sent along with the verification flag.
            var request = new UpdateDrawerFloatRequest
            {
                Denominations = denominations
                    .Where(d => d.Count > 0)
                    .Select(d => new WelbeRa.Shared.Models.POS.BusinessDays.FloatDenominationItemDto
                    {
                        Value = d.Value,
                        Type = d.Type,
                        Count = d.Count
                    })
                    .ToList(),
                RequireFloatVerification = requireFloatVerification
            };

            var result = await BranchSettingsClient.UpdateDrawerFloatConfigAsync(branchId, request);

            if (result.IsSuccess)
            {
                Snackbar.Add("Drawer float configuration saved", Severity.Success);
            }
            else
            {
                // The first error message is shown if there is one; otherwise a generic "Failed to
                // save" appears.
                Snackbar.Add(result.Errors?.FirstOrDefault() ?? "Failed to save", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add("Error saving: " + ex.Message, Severity.Error);
        }
        finally
        {
            isSaving = false;
        }
    }

    /// <summary>
    /// Both the back arrow and Cancel use this, and neither one saves anything.
    /// </summary>
    private void GoBack()
    {
        Navigation.NavigateTo("/settings");
    }

    /// <summary>
    /// A mutable reference type, so the row callbacks can update Count on the same instance that
    /// the table and GrandTotal read.
    /// </summary>
    private class DenominationEntry
    {
        public decimal Value { get; set; }
        /// <summary>
        /// The "Bill" default is always overwritten when entries are built from the fixed list.
        /// </summary>
        public string Type { get; set; } = "Bill";
        public int Count { get; set; }
    }
}
