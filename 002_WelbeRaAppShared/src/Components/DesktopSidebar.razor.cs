/*
 * Renders the desktop navigation sidebar: a header with the logo, the main navigation links, and a
 * footer with more links, a logout entry and a collapse toggle. Both link lists are fetched from
 * NavigationItemsService once, in OnInitialized. The collapsed state is read from LayoutService on
 * every render. Layout changes, pending-update changes and navigation each only schedule a
 * re-render through InvokeAsync, and Dispose removes all three subscriptions. Link clicks cancel
 * the browser's own navigation and go through NavigationManager instead, while the logout click is
 * passed to the parent through OnLogout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Models;
using WelbeRa.App.Shared.Services;
using MudBlazor;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// Desktop sidebar with navigation links.
/// </summary>
public class DesktopSidebar : ComponentBase, IDisposable
{
    /// <summary>
    /// SVG path markup passed as the Icon parameter of MudIcon. ExpandIcon and CollapseIcon take
    /// turns on the toggle button, depending on the collapsed state.
    /// </summary>
    private const string LogoIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M11 9H9V2H7v7H5V2H3v7c0 2.12 1.66 3.84 3.75 3.97V22h2.5v-9.03C11.34 12.84 13 11.12 13 9V2h-2v7zm5-3v8h2.5v8H21V2c-2.76 0-5 2.24-5 4z\"/>";
    private const string ExpandIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>";
    private const string CollapseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.41 7.41L14 6l-6 6 6 6 1.41-1.41L10.83 12z\"/>";

    [Inject] private IAppUpdateService UpdateService { get; set; } = default!;
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private NavigationItemsService NavigationItemsService { get; set; } = default!;
    [Inject] private LayoutService LayoutService { get; set; } = default!;

    /// <summary>
    /// Event triggered when logout is requested
    /// </summary>
    [Parameter] public EventCallback OnLogout { get; set; }

    /// <summary>
    /// This is not a stored field: every access reads LayoutService, so each render shows the
    /// shared layout state and OnLayoutChanged only has to request a re-render.
    /// </summary>
    private bool _isCollapsed => LayoutService.IsSidebarCollapsed;
    /// <summary>
    /// Empty arrays until OnInitialized fills them, so the render loops never see null. After that
    /// they are never reloaded, so later changes in the service's items do not appear here.
    /// </summary>
    private IReadOnlyList<NavigationItem> _mainItems = Array.Empty<NavigationItem>();
    private IReadOnlyList<NavigationItem> _footerItems = Array.Empty<NavigationItem>();

    /// <summary>
    /// Each sequence number is a fixed constant for its source position, including inside the
    /// collapsed and expanded branches, so the renderer's diff can match elements between renders.
    /// New elements need their own unused constants, never computed or shared ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "desktop-sidebar " + (_isCollapsed ? "collapsed" : "expanded"));

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "sidebar-header");
        // The expanded header shows the logo icon and the product name. The collapsed header shows
        // only the icon, in a wrapper with a different class and no icon class.
        if (!_isCollapsed)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "sidebar-logo");
            builder.OpenComponent<MudIcon>(6);
            builder.AddComponentParameter(7, "Icon", LogoIcon);
            builder.AddComponentParameter(8, "Size", Size.Medium);
            builder.AddComponentParameter(9, "Class", "logo-icon");
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n                ");
            builder.AddMarkupContent(11, "<span class=\"logo-text\">WelbeRa</span>");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "sidebar-logo-collapsed");
            builder.OpenComponent<MudIcon>(14);
            builder.AddComponentParameter(15, "Icon", LogoIcon);
            builder.AddComponentParameter(16, "Size", Size.Medium);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n\r\n    ");

        builder.OpenElement(18, "nav");
        builder.AddAttribute(19, "class", "sidebar-nav");
        foreach (var item in _mainItems)
        {
            // A divider entry renders only a separator element; its Href, Title and Icon are
            // ignored.
            if (item.IsDivider)
            {
                builder.AddMarkupContent(20, "<div class=\"sidebar-divider\"></div>");
                continue;
            }

            builder.OpenElement(21, "a");
            builder.AddAttribute(22, "href", item.Href);
            builder.AddAttribute(23, "class", "sidebar-nav-item " + (IsActive(item.Href) ? "active" : ""));
            // Each pass of the foreach captures its own item, so every link navigates to its own
            // Href. Because default handling is prevented, the href stays on the anchor but the
            // click goes through HandleNavigation.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleNavigation(item.Href)));
            builder.AddEventPreventDefaultAttribute(25, "onclick", true);
            builder.OpenComponent<MudIcon>(26);
            builder.AddComponentParameter(27, "Icon", item.Icon);
            builder.AddComponentParameter(28, "Size", Size.Small);
            builder.AddComponentParameter(29, "Class", "nav-icon");
            builder.CloseComponent();
            // When collapsed, main links show only their icons and titles are left out of the
            // markup entirely.
            if (!_isCollapsed)
            {
                builder.OpenElement(30, "span");
                builder.AddAttribute(31, "class", "nav-text");
                builder.AddContent(32, item.Title);
                builder.CloseElement();
            }
            // Badges are hidden while collapsed, even for items with ShowBadge set.
            if (item.ShowBadge && !_isCollapsed)
            {
                builder.OpenComponent<MudBadge>(33);
                builder.AddComponentParameter(34, "Content", item.BadgeCount);
                builder.AddComponentParameter(35, "Color", Color.Error);
                builder.AddComponentParameter(36, "Overlap", false);
                builder.AddComponentParameter(37, "Class", "nav-badge");
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(38, "\r\n\r\n    <div class=\"sidebar-spacer\"></div>\r\n\r\n    ");

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "sidebar-footer");
        foreach (var item in _footerItems)
        {
            // The logout entry gets no href and no active class. Its click only raises OnLogout,
            // so the parent decides what signing out does.
            if (item.IsLogout)
            {
                builder.OpenElement(41, "a");
                builder.AddAttribute(42, "class", "sidebar-nav-item logout-item");
                builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleLogout));
                builder.AddEventPreventDefaultAttribute(44, "onclick", true);
                builder.OpenComponent<MudIcon>(45);
                builder.AddComponentParameter(46, "Icon", item.Icon);
                builder.AddComponentParameter(47, "Size", Size.Small);
                builder.AddComponentParameter(48, "Class", "nav-icon");
                builder.CloseComponent();
                if (!_isCollapsed)
                {
                    builder.OpenElement(49, "span");
                    builder.AddAttribute(50, "class", "nav-text");
                    builder.AddContent(51, item.Title);
                    builder.CloseElement();
                }
                builder.CloseElement();
                continue;
            }

            builder.OpenElement(52, "a");
            builder.AddAttribute(53, "href", item.Href);
            builder.AddAttribute(54, "class", "sidebar-nav-item " + (IsActive(item.Href) ? "active" : ""));
            builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleNavigation(item.Href)));
            builder.AddEventPreventDefaultAttribute(56, "onclick", true);
            // Only a footer item whose Href is exactly "settings" gets the dot, and only while
            // UpdateService reports a pending version. The icon then becomes the badge's child
            // content, so the bordered dot sits over it.
            if (ShowsUpdateDot(item.Href))
            {
                builder.OpenComponent<MudBadge>(57);
                builder.AddComponentParameter(58, "Dot", true);
                builder.AddComponentParameter(59, "Color", Color.Info);
                builder.AddComponentParameter(60, "Overlap", true);
                builder.AddComponentParameter(61, "Bordered", true);
                builder.AddAttribute(62, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<MudIcon>(63);
                    childBuilder.AddComponentParameter(64, "Icon", item.Icon);
                    childBuilder.AddComponentParameter(65, "Size", Size.Small);
                    childBuilder.AddComponentParameter(66, "Class", "nav-icon");
                    childBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudIcon>(67);
                builder.AddComponentParameter(68, "Icon", item.Icon);
                builder.AddComponentParameter(69, "Size", Size.Small);
                builder.AddComponentParameter(70, "Class", "nav-icon");
                builder.CloseComponent();
            }
            if (!_isCollapsed)
            {
                builder.OpenElement(71, "span");
                builder.AddAttribute(72, "class", "nav-text");
                builder.AddContent(73, item.Title);
                builder.CloseElement();
            }
            // The text hint appears only when expanded; in collapsed mode the dot alone marks the
            // update.
            if (ShowsUpdateDot(item.Href) && !_isCollapsed)
            {
                builder.AddMarkupContent(74, "<span class=\"nav-update-hint\">Update ready</span>");
            }
            builder.CloseElement();
        }

        // The toggle button is inside the footer div, after all footer items. It calls
        // LayoutService, whose change event then re-renders this component.
        builder.OpenElement(75, "button");
        builder.AddAttribute(76, "class", "sidebar-toggle");
        builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSidebar));
        builder.OpenComponent<MudIcon>(78);
        builder.AddComponentParameter(79, "Icon", _isCollapsed ? ExpandIcon : CollapseIcon);
        builder.AddComponentParameter(80, "Size", Size.Small);
        builder.CloseComponent();
        if (!_isCollapsed)
        {
            builder.AddMarkupContent(81, "<span class=\"toggle-text\">Collapse</span>");
        }
        builder.CloseElement();

        // Closes the footer div, then the root sidebar div.
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        LoadNavigationItems();
        LayoutService.OnLayoutChanged += OnLayoutChanged;
        UpdateService.PendingUpdateChanged += OnPendingUpdateChanged;
        // The active item follows the address; nothing else re-renders the sidebar on navigation.
        Navigation.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// The Href comparison here is exact and case-sensitive, unlike the case-insensitive prefix
    /// match in IsActive.
    /// </summary>
    private bool ShowsUpdateDot(string href) => href == "settings" && UpdateService.PendingVersion != null;

    /// <summary>
    /// The service may raise its event outside the renderer's synchronization context, so
    /// InvokeAsync moves StateHasChanged onto it.
    /// </summary>
    private void OnPendingUpdateChanged() => InvokeAsync(StateHasChanged);

    private void LoadNavigationItems()
    {
        _mainItems = NavigationItemsService.GetMainNavigationItems();
        _footerItems = NavigationItemsService.GetFooterNavigationItems();
    }

    private void OnLayoutChanged() => InvokeAsync(StateHasChanged);

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e) => InvokeAsync(StateHasChanged);

    /// <summary>
    /// Example: at base-relative path "settings/profile", an item with Href "settings" is active
    /// through the "settings/" prefix check, while a path "settingsx" would not match it. Case is
    /// ignored, and an empty or null Href is never active.
    /// </summary>
    private bool IsActive(string href)
    {
        if (string.IsNullOrEmpty(href))
            return false;

        // ToBaseRelativePath strips the app's base address, so Href values are compared as
        // relative paths without a leading slash.
        var currentUri = Navigation.ToBaseRelativePath(Navigation.Uri);
        return currentUri.Equals(href, StringComparison.OrdinalIgnoreCase) ||
               currentUri.StartsWith(href + "/", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// An empty or null Href makes the click do nothing, because the anchor's default navigation
    /// was already prevented.
    /// </summary>
    private void HandleNavigation(string href)
    {
        if (string.IsNullOrEmpty(href))
            return;

        Navigation.NavigateTo(href);
    }

    private async Task ToggleSidebar()
    {
        await LayoutService.ToggleSidebarAsync();
    }

    private async Task HandleLogout()
    {
        await OnLogout.InvokeAsync();
    }

    /// <summary>
    /// Removes each handler that OnInitialized added. Otherwise a service that outlives the
    /// component would keep it reachable and keep asking it to render.
    /// </summary>
    public void Dispose()
    {
        LayoutService.OnLayoutChanged -= OnLayoutChanged;
        UpdateService.PendingUpdateChanged -= OnPendingUpdateChanged;
        Navigation.LocationChanged -= OnLocationChanged;
    }
}
