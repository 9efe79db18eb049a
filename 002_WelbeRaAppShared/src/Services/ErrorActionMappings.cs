namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Maps error codes to actionable behaviors.
/// Defines what button should be shown and where it should navigate for each error type.
/// </summary>
public static class ErrorActionMappings
{
    /// <summary>
    /// Keys use the default ordinal, case-sensitive comparer, so a code must match exactly, for
    /// example "cash_drawer_not_open" finds nothing. Not thread-safe for writes; it is only read
    /// after initialisation here.
    /// </summary>
    private static readonly Dictionary<string, ErrorAction> _actions = new()
    {
        ["CASH_DRAWER_NOT_OPEN"] = new ErrorAction("Open Cash Drawer", "/cash-drawer")
    };

    /// <summary>
    /// Gets the error action for a specific error code.
    /// </summary>
    public static ErrorAction? GetAction(string errorCode) =>
        _actions.TryGetValue(errorCode, out var action) ? action : null;

    /// <summary>
    /// Gets the first matching error action from a list of error codes.
    /// </summary>
    public static ErrorAction? GetFirstAction(IEnumerable<string> errorCodes)
    {
        // Order follows the caller's sequence, so with ["X", "CASH_DRAWER_NOT_OPEN"] the first
        // code with a mapping wins even though it is second in the list. The sequence is
        // enumerated once and stops at the first hit.
        foreach (var code in errorCodes)
        {
            // A null code in the sequence makes TryGetValue throw ArgumentNullException rather
            // than being skipped.
            if (_actions.TryGetValue(code, out var action))
                return action;
        }
        // Also reached for an empty sequence, so callers must handle null as "no action button".
        return null;
    }
}

/// <summary>
/// Defines an action that can be taken for an actionable error.
/// </summary>
/// <param name="ButtonText">Text to display on the action button.</param>
/// <param name="NavigationUrl">URL to navigate to when the button is clicked.</param>
public record ErrorAction(string ButtonText, string NavigationUrl);
