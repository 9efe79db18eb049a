/*
 * Describes one navigation list entry: a link with title, icon and target, a divider, or a logout
 * entry.
 */
namespace WelbeRa.App.Shared.Models;

public class NavigationItem
{
    public string Title { get; init; } = string.Empty;
    public string Icon { get; init; } = string.Empty;
    public string Href { get; init; } = string.Empty;
    public bool IsDivider { get; init; } = false;
    public string? RequiredPermission { get; init; }
    public bool IsLogout { get; init; } = false;
    public int BadgeCount { get; set; } = 0;
    /// <summary>
    /// A badge shows only for counts above zero.
    /// </summary>
    public bool ShowBadge => BadgeCount > 0;

    public static NavigationItem Divider() => new() { IsDivider = true };
}
