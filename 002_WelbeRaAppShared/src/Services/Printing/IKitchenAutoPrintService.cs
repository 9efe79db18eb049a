using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// Service for automatically printing kitchen tickets when orders are created.
/// </summary>
public interface IKitchenAutoPrintService
{
    /// <summary>
    /// Gets whether auto-print is enabled.
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Gets whether the service is currently running.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Starts the auto-print service.
    /// </summary>
    Task StartAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Stops the auto-print service.
    /// </summary>
    Task StopAsync();

    /// <summary>
    /// Enables or disables auto-printing.
    /// </summary>
    Task SetAutoPrintEnabledAsync(bool enabled);

    /// <summary>
    /// Gets the configured order sources that should trigger auto-print.
    /// </summary>
    Task<List<OrderSource>> GetEnabledOrderSourcesAsync();

    /// <summary>
    /// Sets which order sources should trigger auto-print.
    /// </summary>
    Task SetEnabledOrderSourcesAsync(List<OrderSource> sources);

    /// <summary>
    /// Manually prints a kitchen ticket for an existing order.
    /// </summary>
    Task<PrintResult> PrintOrderManuallyAsync(Guid orderId, string orderNumber, OrderSource orderSource);
}
