using Microsoft.JSInterop;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Manages user preferences for list views (grid vs table mode) and search filters.
/// Persists preferences to localStorage for cross-session persistence.
/// </summary>
public class ViewPreferencesService
{
    private readonly IJSRuntime _jsRuntime;
    /// <summary>
    /// Set only after all three loads finish, so a second call made while loading runs the loads
    /// again.
    /// </summary>
    private bool _isInitialized;

    // View mode keys
    private const string OrdersViewModeKey = "orders-view-mode";
    private const string CustomersViewModeKey = "customers-view-mode";
    private const string SettingsViewModeKey = "settings-view-mode";

    private readonly Dictionary<string, ViewMode> _viewModes = new();

    public ViewPreferencesService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    /// <summary>
    /// Event fired when preferences change, allowing components to re-render
    /// </summary>
    public event Action? OnPreferencesChanged;

    /// <summary>
    /// Initializes the service by loading preferences from localStorage.
    /// Must be called once during application startup.
    /// </summary>
    public async Task InitializeAsync()
    {
        if (_isInitialized) return;

        // These defaults must match the getter fallbacks, which apply before initialization has
        // run.
        await LoadPreferenceAsync(OrdersViewModeKey, ViewMode.Grid);
        await LoadPreferenceAsync(CustomersViewModeKey, ViewMode.List);
        await LoadPreferenceAsync(SettingsViewModeKey, ViewMode.List);

        _isInitialized = true;
    }

    /// <summary>
    /// Gets the current view mode for Orders list
    /// </summary>
    public ViewMode OrdersViewMode => _viewModes.GetValueOrDefault(OrdersViewModeKey, ViewMode.Grid);

    /// <summary>
    /// Gets the current view mode for Customers list
    /// </summary>
    public ViewMode CustomersViewMode => _viewModes.GetValueOrDefault(CustomersViewModeKey, ViewMode.List);

    /// <summary>
    /// Gets the current view mode for Settings list
    /// </summary>
    public ViewMode SettingsViewMode => _viewModes.GetValueOrDefault(SettingsViewModeKey, ViewMode.List);

    /// <summary>
    /// Sets the view mode for Orders list
    /// </summary>
    public async Task SetOrdersViewModeAsync(ViewMode mode)
    {
        await SetViewModeAsync(OrdersViewModeKey, mode);
    }

    /// <summary>
    /// Sets the view mode for Customers list
    /// </summary>
    public async Task SetCustomersViewModeAsync(ViewMode mode)
    {
        await SetViewModeAsync(CustomersViewModeKey, mode);
    }

    /// <summary>
    /// Toggles between Grid and List view for Orders
    /// </summary>
    public async Task ToggleOrdersViewModeAsync()
    {
        // This reads the getter, so before initialization it toggles from the default mode.
        var newMode = OrdersViewMode == ViewMode.Grid ? ViewMode.List : ViewMode.Grid;
        await SetOrdersViewModeAsync(newMode);
    }

    /// <summary>
    /// Toggles between Grid and List view for Customers
    /// </summary>
    public async Task ToggleCustomersViewModeAsync()
    {
        var newMode = CustomersViewMode == ViewMode.Grid ? ViewMode.List : ViewMode.Grid;
        await SetCustomersViewModeAsync(newMode);
    }

    /// <summary>
    /// Sets the view mode for Settings list
    /// </summary>
    public async Task SetSettingsViewModeAsync(ViewMode mode)
    {
        await SetViewModeAsync(SettingsViewModeKey, mode);
    }

    /// <summary>
    /// Toggles between Grid and List view for Settings
    /// </summary>
    public async Task ToggleSettingsViewModeAsync()
    {
        var newMode = SettingsViewMode == ViewMode.Grid ? ViewMode.List : ViewMode.Grid;
        await SetSettingsViewModeAsync(newMode);
    }

    private async Task LoadPreferenceAsync(string key, ViewMode defaultValue)
    {
        try
        {
            var value = await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", key);
            // Parsing ignores case, so "grid" and "Grid" both load. Enum.TryParse also accepts
            // numeric strings.
            if (!string.IsNullOrEmpty(value) && Enum.TryParse<ViewMode>(value, true, out var mode))
            {
                _viewModes[key] = mode;
            }
            else
            {
                _viewModes[key] = defaultValue;
            }
        }
        catch
        {
            // Any interop or storage failure falls back to the default, so initialization never
            // throws.
            _viewModes[key] = defaultValue;
        }
    }

    private async Task SetViewModeAsync(string key, ViewMode mode)
    {
        // Memory is updated first, so the new mode holds for this session even if the storage
        // write fails.
        _viewModes[key] = mode;

        try
        {
            await _jsRuntime.InvokeVoidAsync("localStorage.setItem", key, mode.ToString());
        }
        catch
        {
            // Silently handle storage errors
        }

        // Fires whether or not the write to localStorage succeeded.
        OnPreferencesChanged?.Invoke();
    }
}
