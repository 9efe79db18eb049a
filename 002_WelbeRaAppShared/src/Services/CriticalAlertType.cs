namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Severity of a critical alert.
/// </summary>
public enum CriticalAlertType
{
    /// <summary>
    /// Informational alert.
    /// </summary>
    Info,

    /// <summary>
    /// Warning alert.
    /// </summary>
    Warning,

    /// <summary>
    /// Error alert.
    /// </summary>
    Error
}
