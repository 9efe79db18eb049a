/*
 * Plain data holder for an alert: the title and message default to empty strings, while the action
 * text and URL may be null.
 */
using System;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Represents a critical POS alert.
/// </summary>
public class CriticalAlert
{
    public string Title { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
    public CriticalAlertType Type { get; set; }
    public string? ActionText { get; set; }
    public string? ActionUrl { get; set; }
}
