using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// Extends Blazor's built-in ErrorBoundary to also log exceptions via ILogger.
/// Wrap this around your entire Router or Page body to catch unhandled UI exceptions.
/// </summary>
public partial class LoggingErrorBoundary : ErrorBoundary
{
    [Inject] private ILogger<LoggingErrorBoundary> Logger { get; set; } = default!;

    protected override Task OnErrorAsync(Exception exception)
    {
        Logger.LogError(exception, "Unhandled UI exception: {Message}", exception.Message);
        // Logging happens before base handling, so the exception is recorded even when the
        // boundary then shows fallback content.
        return base.OnErrorAsync(exception);
    }
}
