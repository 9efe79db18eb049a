using Microsoft.JSInterop;

namespace WelbeRa.App.Shared.Services;

public class LayoutService
{
    private readonly IJSRuntime _jsRuntime;
    private bool _isSidebarCollapsed;
    private bool _isInitialized;

    private const string SidebarStateKey = "sidebar-collapsed";
    /// <summary>
    /// The width rule stated by the Force methods' summaries, applied by InitializeAsync.
    /// </summary>
    private const int DesktopMinWidth = 1024;

    public LayoutService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public event Action? OnLayoutChanged;

    public LayoutMode CurrentMode { get; private set; }

    public bool IsDesktop => CurrentMode == LayoutMode.Desktop;
    public bool IsMobile => CurrentMode == LayoutMode.Mobile;

    public bool IsSidebarCollapsed => _isSidebarCollapsed;
    public bool IsSidebarExpanded => !_isSidebarCollapsed;

    public async Task InitializeAsync(string platform, double screenWidth = 0, double screenHeight = 0)
    {
        // Later calls do nothing, even with a different platform or size.
        if (_isInitialized) return;

        // Always default to Desktop mode
        CurrentMode = LayoutMode.Desktop;

        if (IsDesktop)
        {
            await LoadSidebarStateAsync();
        }

        _isInitialized = true;
        // A window no wider than DesktopMinWidth gets the mobile layout; an unknown width (0) keeps desktop.
        if (screenWidth > 0 && screenWidth <= DesktopMinWidth) ForceMobileMode();
        OnLayoutChanged?.Invoke();
    }

    /// <summary>
    /// Force desktop mode (used when screen width &gt; 1024px)
    /// </summary>
    public void ForceDesktopMode()
    {
        CurrentMode = LayoutMode.Desktop;
        OnLayoutChanged?.Invoke();
    }

    /// <summary>
    /// Force mobile mode (used when screen width &lt;= 1024px)
    /// </summary>
    public void ForceMobileMode()
    {
        CurrentMode = LayoutMode.Mobile;
        OnLayoutChanged?.Invoke();
    }

    public async Task ToggleSidebarAsync()
    {
        _isSidebarCollapsed = !_isSidebarCollapsed;
        // The event is raised after the save completes. A failed save is ignored, so the state
        // still changes in memory for the session.
        await SaveSidebarStateAsync();
        OnLayoutChanged?.Invoke();
    }

    public async Task SetSidebarCollapsedAsync(bool collapsed)
    {
        // Skipping an unchanged value avoids a storage write and a needless re-render.
        if (_isSidebarCollapsed != collapsed)
        {
            _isSidebarCollapsed = collapsed;
            await SaveSidebarStateAsync();
            OnLayoutChanged?.Invoke();
        }
    }

    private async Task LoadSidebarStateAsync()
    {
        try
        {
            var state = await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", SidebarStateKey);
            // Only "true" or "false" in any case is accepted; anything else keeps the current
            // value, which defaults to expanded.
            if (!string.IsNullOrEmpty(state) && bool.TryParse(state, out var isCollapsed))
            {
                _isSidebarCollapsed = isCollapsed;
            }
        }
        catch
        {
            // Ignore errors (e.g., localStorage not available)
        }
    }

    private async Task SaveSidebarStateAsync()
    {
        try
        {
            // Written lowercase to match what bool.TryParse reads back on load.
            await _jsRuntime.InvokeVoidAsync("localStorage.setItem", SidebarStateKey, _isSidebarCollapsed.ToString().ToLower());
        }
        catch
        {
            // Ignore errors (e.g., localStorage not available)
        }
    }

    public void NotifyLayoutChanged()
    {
        OnLayoutChanged?.Invoke();
    }
}
