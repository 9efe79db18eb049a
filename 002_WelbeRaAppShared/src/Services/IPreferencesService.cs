namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Reads and writes the device's user preferences; the host app supplies the platform store.
/// </summary>
public interface IPreferencesService
{
    /// <summary>The stored text for <paramref name="key"/>, or <paramref name="defaultValue"/> when none is stored.</summary>
    string Get(string key, string defaultValue);

    /// <summary>The stored flag for <paramref name="key"/>, or <paramref name="defaultValue"/> when none is stored.</summary>
    bool Get(string key, bool defaultValue);

    /// <summary>Stores text under <paramref name="key"/>.</summary>
    void Set(string key, string value);

    /// <summary>Stores a flag under <paramref name="key"/>.</summary>
    void Set(string key, bool value);

    /// <summary>Whether the operating system currently asks for a dark palette.</summary>
    bool SystemPrefersDarkMode { get; }
}
