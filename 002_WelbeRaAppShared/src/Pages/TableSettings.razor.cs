/*
 * Renders a read-only page at /settings/tables inside MainLayout that tells the user table layout
 * is managed in the web admin panel. BuildRenderTree writes the whole tree by hand: a header row
 * with a back button and title, then a paper card holding an icon, explanatory text, a divider, a
 * checklist and an info alert. Two static helpers, AddText and AddCheckItem, emit repeated MudText
 * and MudListItem blocks at caller-chosen sequence numbers. The back button calls GoBack to return
 * to /settings. Nothing is loaded or stored, so each render produces the same output.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

[Layout(typeof(MainLayout))]
[Route("/settings/tables")]
public class TableSettings : ComponentBase
{
    /// <summary>
    /// Inline SVG markup rather than a named icon constant; MudIcon takes this raw markup as its
    /// Icon value, and the card shows it at 4rem.
    /// </summary>
    private const string TableIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M21.96,9.73l-1.43-5C20.41,4.3,20.02,4,19.57,4H4.43C3.98,4,3.59,4.3,3.47,4.73l-1.43,5C1.86,10.36,2.34,11,3,11h2.2L4,20 h2l0.67-5h10.67L18,20h2l-1.2-9H21C21.66,11,22.14,10.36,21.96,9.73z M6.93,13l0.27-2h9.6l0.27,2H6.93z\"/></g></g>";

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    /// <summary>
    /// Used only by GoBack for in-app navigation.
    /// </summary>
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed per call site so Blazor's diff can match frames between renders.
    /// Gaps are left where a helper consumes a block: AddText at 12 uses 12–16 and at 17 uses
    /// 17–21, so the next frame starts at 23.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(3, "Spacing", 2);
        builder.AddComponentParameter(4, "Class", "mb-4");
        // ChildContent is a RenderFragment lambda, and the header builder it receives writes
        // frames nested inside the MudStack.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudIconButton>(6);
            header.AddComponentParameter(7, "Icon", Icons.Material.Filled.ArrowBack);
            // The callback is created with this as receiver so the component re-renders after the
            // click. GoBack takes no arguments, so the MouseEventArgs is dropped.
            header.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            header.AddComponentParameter(9, "Size", Size.Large);
            header.CloseComponent();

            header.OpenElement(11, "div");
            // A null colour makes AddText skip the Color parameter, so MudText keeps its default
            // colour.
            AddText(header, 12, Typo.h5, null, "Table Management");
            AddText(header, 17, Typo.body2, Color.Secondary, "Manage table layout and sections");
            header.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(23);
        builder.AddComponentParameter(24, "Class", "pa-6");
        builder.AddComponentParameter(25, "Elevation", 2);
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(27);
            paper.AddComponentParameter(28, "Spacing", 3);
            paper.AddComponentParameter(29, "AlignItems", (AlignItems?)AlignItems.Center);
            paper.AddAttribute(30, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(31);
                content.AddComponentParameter(32, "Icon", TableIcon);
                content.AddComponentParameter(33, "Color", Color.Primary);
                content.AddComponentParameter(34, "Size", Size.Large);
                content.AddComponentParameter(35, "Style", "font-size: 4rem;");
                content.CloseComponent();

                content.OpenComponent<MudText>(37);
                content.AddComponentParameter(38, "Typo", Typo.h6);
                content.AddComponentParameter(39, "Align", Align.Center);
                content.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, "Table Configuration")));
                content.CloseComponent();

                content.OpenComponent<MudText>(43);
                content.AddComponentParameter(44, "Typo", Typo.body1);
                content.AddComponentParameter(45, "Align", Align.Center);
                content.AddComponentParameter(46, "Color", Color.Secondary);
                content.AddComponentParameter(47, "Style", "max-width: 500px;");
                content.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49,
                    "Table layout, sections, and seating capacity are managed through the web administration panel. " +
                    "Please use the admin dashboard to configure your restaurant's table arrangement.")));
                content.CloseComponent();

                content.OpenComponent<MudDivider>(51);
                content.AddComponentParameter(52, "Class", "my-2");
                content.AddComponentParameter(53, "Style", "width: 100%;");
                content.CloseComponent();

                content.OpenComponent<MudText>(55);
                content.AddComponentParameter(56, "Typo", Typo.subtitle2);
                content.AddComponentParameter(57, "Class", "mt-2");
                content.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddContent(59, "Quick Info")));
                content.CloseComponent();

                // MudList needs a type argument; the items here carry no values, only text.
                content.OpenComponent<MudList<string>>(61);
                content.AddComponentParameter(62, "Dense", true);
                content.AddAttribute(63, "ChildContent", (RenderFragment)(list =>
                {
                    // Each call reserves five sequence numbers but uses four: 64–67, 69–72, 74–77
                    // and 79–82, which leaves 84 free for the alert.
                    AddCheckItem(list, 64, "Create and organize table sections (e.g., Main Floor, Patio, VIP)");
                    AddCheckItem(list, 69, "Configure table capacity and names");
                    AddCheckItem(list, 74, "Set display order for table arrangement");
                    AddCheckItem(list, 79, "View table status in real-time from POS");
                }));
                content.CloseComponent();

                content.OpenComponent<MudAlert>(84);
                content.AddComponentParameter(85, "Severity", Severity.Info);
                content.AddComponentParameter(86, "Class", "mt-4");
                content.AddComponentParameter(87, "Style", "max-width: 500px;");
                // AddMarkupContent inserts the string as raw HTML, so the strong tag renders bold;
                // AddContent would show the tag as literal text.
                content.AddAttribute(88, "ChildContent", (RenderFragment)(alert => alert.AddMarkupContent(89,
                    "<strong>Access Admin Panel:</strong> Log in to your web dashboard at your restaurant's admin URL to manage table settings.")));
                content.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes one MudText using sequence through sequence+4. When color is null, sequence+2 is
    /// skipped but the later numbers stay the same, so frames still line up across renders. Calls
    /// must be spaced at least five apart to avoid overlapping numbers.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, Color? color, string text)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddComponentParameter(sequence + 1, "Typo", typo);
        if (color.HasValue)
        {
            builder.AddComponentParameter(sequence + 2, "Color", color.Value);
        }
        // The lambda captures sequence and text, so the inner fragment reuses them whenever it is
        // rendered later.
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(inner => inner.AddContent(sequence + 4, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes one list item with a check icon, using sequence through sequence+3, so calls need
    /// spacing of at least four.
    /// </summary>
    private static void AddCheckItem(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<MudListItem<string>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Icon", Icons.Material.Filled.Check);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(inner => inner.AddContent(sequence + 3, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns to the /settings page; bound to the header's back button.
    /// </summary>
    private void GoBack()
    {
        Navigation.NavigateTo("/settings");
    }
}
