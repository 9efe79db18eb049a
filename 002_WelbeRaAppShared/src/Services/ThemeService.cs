/*
 * Holds the current color scheme, light/dark/system mode and an onboarding flag, loads them from
 * the preferences service at startup, and writes all three back on every change. Each setter
 * updates the fields, then SaveAndNotify persists them and raises OnThemeChanged. Readers derive
 * dark mode and the data attribute string from the fields. InitializeAsync should run first, or
 * the fields keep their default values.
 */
namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Manages theme state and persistence across platforms.
/// </summary>
public class ThemeService
{
    private const string PREF_COLOR_SCHEME = "theme_color_scheme";
    private const string PREF_MODE = "theme_mode";
    private const string PREF_HAS_SELECTED = "theme_has_selected";

    private readonly IPreferencesService _preferences;
    private ColorScheme _colorScheme;
    private ThemeMode _mode;
    private bool _hasSelectedTheme;
    private bool _systemPrefersDark;

    public event Action? OnThemeChanged;

    public ThemeService(IPreferencesService preferences)
    {
        _preferences = preferences;
    }

    public ColorScheme CurrentColorScheme => _colorScheme;
    public ThemeMode CurrentMode => _mode;
    public bool IsDarkMode => GetEffectiveDarkMode();
    public bool HasSelectedTheme => _hasSelectedTheme;
    public string CurrentThemeDataAttribute => GetThemeDataAttribute();

    public Task InitializeAsync()
    {
        var colorSchemeStr = _preferences.Get(PREF_COLOR_SCHEME, nameof(ColorScheme.Blue));
        var modeStr = _preferences.Get(PREF_MODE, nameof(ThemeMode.Light));
        _hasSelectedTheme = _preferences.Get(PREF_HAS_SELECTED, false);

        // An unparsable stored string leaves the field unchanged instead of throwing.
        if (Enum.TryParse<ColorScheme>(colorSchemeStr, out var colorScheme))
            _colorScheme = colorScheme;

        if (Enum.TryParse<ThemeMode>(modeStr, out var mode))
            _mode = mode;

        // The system preference is read only here; later changes arrive through
        // UpdateSystemPreferenceAsync.
        _systemPrefersDark = _preferences.SystemPrefersDarkMode;
        OnThemeChanged?.Invoke();
        return Task.CompletedTask;
    }

    public Task SetColorSchemeAsync(ColorScheme colorScheme)
    {
        _colorScheme = colorScheme;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    public Task SetModeAsync(ThemeMode mode)
    {
        _mode = mode;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    public Task SetThemeAsync(ColorScheme colorScheme, ThemeMode mode)
    {
        _colorScheme = colorScheme;
        _mode = mode;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    public Task MarkThemeSelectedAsync()
    {
        _hasSelectedTheme = true;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    public Task CompleteThemeOnboardingAsync(ColorScheme colorScheme)
    {
        _colorScheme = colorScheme;
        _hasSelectedTheme = true;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    public Task ToggleDarkModeAsync()
    {
        // In System mode the toggle flips away from what the system currently shows: system dark
        // gives Light, system light gives Dark, so the result is always an explicit mode.
        if (_mode == ThemeMode.System)
            _mode = _systemPrefersDark ? ThemeMode.Light : ThemeMode.Dark;
        else
            _mode = _mode == ThemeMode.Dark ? ThemeMode.Light : ThemeMode.Dark;
        SaveAndNotify();
        return Task.CompletedTask;
    }

    /// <summary>
    /// An undefined mode value counts as light.
    /// </summary>
    private bool GetEffectiveDarkMode() => _mode switch
    {
        ThemeMode.Dark => true,
        ThemeMode.Light => false,
        ThemeMode.System => _systemPrefersDark,
        _ => false
    };

    private string GetThemeDataAttribute()
    {
        var isDark = GetEffectiveDarkMode();
        // Any scheme other than Blue maps to "purple"; for example, Dark with Blue yields
        // "dark-blue", and System mode with a light system and a non-Blue scheme yields
        // "light-purple".
        var colorSchemeStr = _colorScheme == ColorScheme.Blue ? "blue" : "purple";
        return $"{(isDark ? "dark" : "light")}-{colorSchemeStr}";
    }

    /// <summary>
    /// Writes all three values even when only one changed, then invokes subscribers synchronously
    /// before returning.
    /// </summary>
    private void SaveAndNotify()
    {
        _preferences.Set(PREF_COLOR_SCHEME, _colorScheme.ToString());
        _preferences.Set(PREF_MODE, _mode.ToString());
        _preferences.Set(PREF_HAS_SELECTED, _hasSelectedTheme);
        OnThemeChanged?.Invoke();
    }

    /// <summary>
    /// Not persisted; the event is raised only in System mode, where the effective appearance
    /// depends on this value.
    /// </summary>
    public Task UpdateSystemPreferenceAsync(bool prefersDark)
    {
        _systemPrefersDark = prefersDark;
        if (_mode == ThemeMode.System)
            OnThemeChanged?.Invoke();
        return Task.CompletedTask;
    }
}
