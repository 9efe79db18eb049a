using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Services;

/// <summary>
/// Settings keys are prefixed through StorageScope, so each environment keeps its own values on the
/// same device.
/// </summary>
public class MauiPreferencesService : IPreferencesService
{
    public string Get(string key, string defaultValue) =>
        Preferences.Get(StorageScope.Key(key), defaultValue);

    public bool Get(string key, bool defaultValue) =>
        Preferences.Get(StorageScope.Key(key), defaultValue);

    public void Set(string key, string value) =>
        Preferences.Set(StorageScope.Key(key), value);

    public void Set(string key, bool value) =>
        Preferences.Set(StorageScope.Key(key), value);

    /// <summary>
    /// Read-only OS palette read. Reads the host MAUI <c>Application.RequestedTheme</c>.
    /// </summary>
    public bool SystemPrefersDarkMode
    {
        // This is read on every access, so a theme change in the OS shows up without a restart.
        get
        {
            try
            {
                return Microsoft.Maui.Controls.Application.Current?.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark;
            }
            catch
            {
                // No MAUI app or theme available — treat as light
                return false;
            }
        }
    }
}
