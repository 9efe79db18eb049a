/*
 * Renders a menu panel: a small grey bar centred at the top, a header row with the title "Menu"
 * and a close button, a divider, then a nav menu built from the list NavigationItemsService
 * returns. Each item becomes a divider, a red logout link, or a plain navigation link. Every
 * action first awaits OnClose so the parent can dismiss the panel. Only then does it navigate or
 * raise OnLogout, so the parent sees the close before the follow-up.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Models;
using WelbeRa.App.Shared.Services;
using MudBlazor;

namespace WelbeRa.App.Shared.Components;

public class MoreMenu : ComponentBase
{
    [Inject] private NavigationItemsService NavigationItemsService { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public EventCallback OnLogout { get; set; }

    /// <summary>
    /// The empty default means the foreach in BuildRenderTree has something to iterate before the
    /// service's list is assigned.
    /// </summary>
    private IReadOnlyList<NavigationItem> _navigationItems = Array.Empty<NavigationItem>();

    protected override void OnInitialized()
    {
        // The list is fetched only here. The menu keeps showing the items as they were at
        // initialization for the life of this component instance.
        _navigationItems = NavigationItemsService.GetNavigationItems();
    }

    private async Task Close()
    {
        await OnClose.InvokeAsync();
    }

    /// <summary>
    /// OnClose is awaited before NavigateTo, so the parent's close handler finishes before the
    /// route changes.
    /// </summary>
    private async Task Open(string href)
    {
        await OnClose.InvokeAsync();
        Navigation.NavigateTo(href);
    }

    /// <summary>
    /// Close runs before logout, so the panel is dismissed before the parent's logout handling
    /// begins. An unset EventCallback completes without doing anything, so either callback may be
    /// left unbound.
    /// </summary>
    private async Task HandleLogout()
    {
        await OnClose.InvokeAsync();
        await OnLogout.InvokeAsync();
    }

    /// <summary>
    /// Sequence numbers are fixed literals that let the renderer's diff match frames across
    /// renders. A newly added frame needs its own number rather than one reused from a neighbouring
    /// frame.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pa-4");
        builder.AddMarkupContent(2, "<div class=\"d-flex justify-center mb-2\"><div style=\"width: 40px; height: 4px; background-color: #e0e0e0; border-radius: 2px;\"></div></div>");

        builder.OpenComponent<MudStack>(3);
        builder.AddComponentParameter(4, "Row", true);
        builder.AddComponentParameter(5, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(6, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(7, "Class", "mb-3");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudText>(9);
            header.AddComponentParameter(10, "Typo", Typo.h6);
            header.AddAttribute(11, "ChildContent", (RenderFragment)(title => title.AddContent(12, "Menu")));
            header.CloseComponent();

            header.OpenComponent<MudIconButton>(14);
            header.AddComponentParameter(15, "Icon", Icons.Material.Filled.Close);
            header.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            header.AddComponentParameter(17, "Size", Size.Small);
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>(19);
        builder.AddComponentParameter(20, "Class", "mb-2");
        builder.CloseComponent();

        builder.OpenComponent<MudNavMenu>(22);
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(menu =>
        {
            foreach (var item in _navigationItems)
            {
                // IsDivider is tested before IsLogout, so an item with both flags renders only as
                // a divider.
                if (item.IsDivider)
                {
                    menu.OpenComponent<MudDivider>(24);
                    menu.AddComponentParameter(25, "Class", "my-2");
                    menu.CloseComponent();
                }
                else if (item.IsLogout)
                {
                    menu.OpenComponent<MudNavLink>(26);
                    menu.AddComponentParameter(27, "Icon", item.Icon);
                    // The logout entry is coloured as an error in both its icon and its text,
                    // which sets it apart from ordinary links.
                    menu.AddComponentParameter(28, "IconColor", Color.Error);
                    menu.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleLogout));
                    menu.AddAttribute(30, "ChildContent", (RenderFragment)(link =>
                    {
                        link.OpenComponent<MudText>(31);
                        link.AddComponentParameter(32, "Color", Color.Error);
                        // Each foreach iteration has its own item variable, so every lambda here
                        // renders its own item's Title.
                        link.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, item.Title)));
                        link.CloseComponent();
                    }));
                    menu.CloseComponent();
                }
                else
                {
                    // No Href is passed to ordinary links. Navigation happens through Open with
                    // the item's Href once OnClose has completed.
                    menu.OpenComponent<MudNavLink>(35);
                    menu.AddComponentParameter(37, "Icon", item.Icon);
                    // MudNavLink raises OnClick only when it has no Href, so the click closes the
                    // menu and then navigates.
                    menu.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Open(item.Href)));
                    menu.AddAttribute(39, "ChildContent", (RenderFragment)(link => link.AddContent(40, item.Title)));
                    menu.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
