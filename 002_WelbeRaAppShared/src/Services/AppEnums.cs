namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Application theme preference.
/// </summary>
public enum ThemeMode
{
    /// <summary>
    /// Light theme mode.
    /// </summary>
    Light,

    /// <summary>
    /// Dark theme mode.
    /// </summary>
    Dark,

    /// <summary>
    /// Follow system theme preference.
    /// </summary>
    System
}

/// <summary>
/// Represents the detected application target environment.
/// </summary>
public enum AppEnvironment
{
    /// <summary>
    /// Running from a local debug / non-release build.
    /// </summary>
    Local,

    /// <summary>
    /// Targeting the test API hostname.
    /// </summary>
    Test,

    /// <summary>
    /// Targeting the staging API hostname.
    /// </summary>
    Staging,

    /// <summary>
    /// Targeting the production API hostname.
    /// </summary>
    Production,

    /// <summary>
    /// The environment could not be determined.
    /// </summary>
    Unknown
}

/// <summary>
/// Defines the primary color scheme for the UI.
/// </summary>
public enum ColorScheme
{
    /// <summary>
    /// Blue color scheme (default).
    /// </summary>
    Blue,

    /// <summary>
    /// Purple color scheme.
    /// </summary>
    Purple
}

/// <summary>
/// Defines the layout used by the UI.
/// </summary>
public enum LayoutMode
{
    /// <summary>
    /// Mobile layout.
    /// </summary>
    Mobile,

    /// <summary>
    /// Desktop layout.
    /// </summary>
    Desktop
}

/// <summary>
/// Defines how collections are displayed.
/// </summary>
public enum ViewMode
{
    /// <summary>
    /// List view.
    /// </summary>
    List,

    /// <summary>
    /// Grid view.
    /// </summary>
    Grid
}
