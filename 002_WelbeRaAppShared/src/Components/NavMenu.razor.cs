/*
 * Builds the navigation list of NavLink entries. Dashboard and Printers always appear; the other
 * seven appear only when their PermissionService flags allow. The permission flags are read on
 * every render, and this component subscribes to nothing. A change in permissions therefore shows
 * only after something else makes the component re-render. The Cart entry's label includes the
 * item count from a cascading CartState. For example, three items render as "Cart (3)".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Components;

public class NavMenu : ComponentBase
{
    [Inject] private PermissionService PermissionService { get; set; } = default!;
    [CascadingParameter] public CartState? CartState { get; set; }
    /// <summary>
    /// A missing cascading CartState or a null Items list both yield 0, so the label reads "Cart
    /// (0)" rather than throwing.
    /// </summary>
    private int CartItemCount => CartState?.Items?.Count ?? 0;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "nav-menu");

        builder.OpenComponent<NavLink>(2);
        builder.AddComponentParameter(3, "class", "nav-link");
        builder.AddComponentParameter(4, "href", "dashboard");
        // Match.All marks Dashboard active only for an exact URL match. The other links keep the
        // default prefix match, so a URL such as "tables/5" still highlights Tables.
        builder.AddComponentParameter(5, "Match", NavLinkMatch.All);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(link =>
        {
            link.AddMarkupContent(7, "<span class=\"nav-icon\">📊</span>");
            link.AddMarkupContent(8, "<span class=\"nav-text\">Dashboard</span>");
        }));
        builder.CloseComponent();

        // Each conditional block owns its own range of sequence numbers. When a permission toggles
        // and a block appears or vanishes, the diff still lines up the links around it.
        if (PermissionService.CanViewTables)
        {
            builder.OpenComponent<NavLink>(9);
            builder.AddComponentParameter(10, "class", "nav-link");
            builder.AddComponentParameter(11, "href", "tables");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(13, "<span class=\"nav-icon\">🏠</span>");
                link.AddMarkupContent(14, "<span class=\"nav-text\">Tables</span>");
            }));
            builder.CloseComponent();
        }

        // Orders shows for either viewing or creating orders. A user who may only create orders
        // still reaches the orders page.
        if (PermissionService.CanViewOrders || PermissionService.CanCreateOrders)
        {
            builder.OpenComponent<NavLink>(15);
            builder.AddComponentParameter(16, "class", "nav-link");
            builder.AddComponentParameter(17, "href", "orders");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(19, "<span class=\"nav-icon\">📋</span>");
                link.AddMarkupContent(20, "<span class=\"nav-text\">Orders</span>");
            }));
            builder.CloseComponent();
        }

        if (PermissionService.CanViewMenu)
        {
            builder.OpenComponent<NavLink>(21);
            builder.AddComponentParameter(22, "class", "nav-link");
            builder.AddComponentParameter(23, "href", "menu");
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(25, "<span class=\"nav-icon\">🍽\uFE0F</span>");
                link.AddMarkupContent(26, "<span class=\"nav-text\">Menu</span>");
            }));
            builder.CloseComponent();
        }

        // Unlike Orders, Cart is gated on creating orders alone. Someone with view-only order
        // rights sees no Cart link.
        if (PermissionService.CanCreateOrders)
        {
            builder.OpenComponent<NavLink>(27);
            builder.AddComponentParameter(28, "class", "nav-link");
            builder.AddComponentParameter(29, "href", "cart");
            builder.AddAttribute(30, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(31, "<span class=\"nav-icon\">🛒</span>");
                // The label is built from three text frames instead of fixed markup. This lets the
                // count change on re-render while the surrounding text frames stay the same.
                link.OpenElement(32, "span");
                link.AddAttribute(33, "class", "nav-text");
                link.AddContent(34, "Cart (");
                link.AddContent(35, CartItemCount);
                link.AddContent(36, ")");
                link.CloseElement();
            }));
            builder.CloseComponent();
        }

        // The conditional links from Kitchen onward follow the same pattern, each shown only when
        // its single PermissionService flag is true.
        if (PermissionService.CanViewKitchen)
        {
            builder.OpenComponent<NavLink>(37);
            builder.AddComponentParameter(38, "class", "nav-link");
            builder.AddComponentParameter(39, "href", "kitchen");
            builder.AddAttribute(40, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(41, "<span class=\"nav-icon\">👨\u200D🍳</span>");
                link.AddMarkupContent(42, "<span class=\"nav-text\">Kitchen</span>");
            }));
            builder.CloseComponent();
        }

        if (PermissionService.CanViewOnlineOrders)
        {
            builder.OpenComponent<NavLink>(43);
            builder.AddComponentParameter(44, "class", "nav-link");
            builder.AddComponentParameter(45, "href", "online-orders");
            builder.AddAttribute(46, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(47, "<span class=\"nav-icon\">🌐</span>");
                link.AddMarkupContent(48, "<span class=\"nav-text\">Online Orders</span>");
            }));
            builder.CloseComponent();
        }

        if (PermissionService.CanViewDeliveries)
        {
            builder.OpenComponent<NavLink>(49);
            builder.AddComponentParameter(50, "class", "nav-link");
            builder.AddComponentParameter(51, "href", "delivery");
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(link =>
            {
                link.AddMarkupContent(53, "<span class=\"nav-icon\">🚗</span>");
                link.AddMarkupContent(54, "<span class=\"nav-text\">Delivery</span>");
            }));
            builder.CloseComponent();
        }

        // Printers is rendered with no permission check, so every user sees it, whatever flags
        // they hold.
        builder.OpenComponent<NavLink>(55);
        builder.AddComponentParameter(56, "class", "nav-link");
        builder.AddComponentParameter(57, "href", "settings/printers");
        builder.AddAttribute(58, "ChildContent", (RenderFragment)(link =>
        {
            link.AddMarkupContent(59, "<span class=\"nav-icon\">🖨\uFE0F</span>");
            link.AddMarkupContent(60, "<span class=\"nav-text\">Printers</span>");
        }));
        builder.CloseComponent();

        // This closes the outer nav-menu div opened at the top. Every link above, conditional or
        // not, sits inside it.
        builder.CloseElement();
    }
}
