/*
 * Prints kitchen tickets automatically when the hub reports that an order has reached the kitchen.
 * StartAsync loads the enabled flag, the allowed order sources and the kitchen printers, then
 * subscribes to the hub event, connects and joins the branch group. Each event that passes the
 * enabled and source filters is queued, and one drain loop, guarded by a single-slot semaphore,
 * prints the queued orders one after another. Printing an order fetches its details, picks the
 * first kitchen printer, renders the ticket bytes and routes them by connection type. Manual
 * prints call the same print path directly, outside the queue.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Models.Printing;
using WelbeRa.App.Shared.Models.SignalR;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.App.Shared.Services.SignalR;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// Service that listens to SignalR events and automatically prints orders when they appear in kitchen.
/// Handles printer mapping, template retrieval, and fallback logic.
/// </summary>
public class KitchenAutoPrintService : IKitchenAutoPrintService
{
    /// <summary>
    /// Keys in the platform's secure store: the flag is saved as bool.ToString text and the sources
    /// as JSON.
    /// </summary>
    private const string AutoPrintEnabledKey = "kitchen_auto_print_enabled";
    private const string EnabledSourcesKey = "kitchen_auto_print_sources";

    private readonly IKitchenHubService _hubService;
    private readonly BranchDataCache _branchData;
    private readonly IPrinterService _printerService;
    private readonly ReceiptService _receiptService;
    private readonly PosConfigurationService _posConfig;
    private readonly IOrderClient _orderClient;
    private readonly IPlatformContext _platformContext;
    private readonly ILogger<KitchenAutoPrintService> _logger;

    /// <summary>
    /// Null means not loaded or the load failed, and PrintOrderAsync then retries the load; an
    /// empty list means no branch is configured or no printer has the Kitchen type.
    /// </summary>
    private List<PrinterDto>? _kitchenPrinters;
    /// <summary>
    /// Once this is set, GetEnabledOrderSourcesAsync returns it without reading storage again.
    /// </summary>
    private List<OrderSource>? _enabledSources;
    /// <summary>
    /// Stays false until StartAsync reads storage or SetAutoPrintEnabledAsync sets it, and while it
    /// is false hub events are dropped.
    /// </summary>
    private bool _isEnabled = false;
    /// <summary>
    /// Set only after the connection succeeds, so a failed StartAsync can be called again.
    /// </summary>
    private bool _isRunning;
    private CancellationTokenSource? _cancellationTokenSource;

    public bool IsEnabled => _isEnabled;
    public bool IsRunning => _isRunning;

    // Queue for print jobs to avoid concurrent printing conflicts
    private readonly ConcurrentQueue<KitchenOrderAppearedEvent> _printQueue = new();
    /// <summary>
    /// With initial and maximum count 1 it acts as a non-blocking try-lock, so only one drain loop
    /// runs at a time.
    /// </summary>
    private readonly SemaphoreSlim _printSemaphore = new(1, 1);

    public KitchenAutoPrintService(
        IKitchenHubService hubService,
        BranchDataCache branchData,
        IPrinterService printerService,
        ReceiptService receiptService,
        PosConfigurationService posConfig,
        IOrderClient orderClient,
        IPlatformContext platformContext,
        ILogger<KitchenAutoPrintService> logger)
    {
        _hubService = hubService;
        _branchData = branchData;
        _printerService = printerService;
        _receiptService = receiptService;
        _posConfig = posConfig;
        _orderClient = orderClient;
        _platformContext = platformContext;
        _logger = logger;
    }

    /// <summary>
    /// Start the auto-print service. Connects to SignalR and begins listening for orders.
    /// </summary>
    public async Task StartAsync(CancellationToken cancellationToken = default)
    {
        if (_isRunning)
        {
            _logger.LogDebug("KitchenAutoPrintService already running");
            return;
        }

        _logger.LogInformation("Starting KitchenAutoPrintService");
        // StopAsync cancels this source, and the caller's token cancels it too.
        _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        // Load configuration
        _isEnabled = await GetAutoPrintEnabledInternalAsync();
        _enabledSources = await GetEnabledOrderSourcesAsync();
        await LoadPrinterMappingAsync(cancellationToken);

        // Subscribe to hub events
        _hubService.OnOrderAppearedInKitchen += HandleOrderAppearedInKitchen;

        // Connect to SignalR hub
        try
        {
            await _hubService.ConnectAsync(cancellationToken);

            // Get branch config and join branch group
            var branchConfig = await _posConfig.GetBranchConfigAsync();
            // With no branch configured the hub stays connected without joining a group, and the
            // service is still marked running.
            if (branchConfig != null)
            {
                await _hubService.JoinBranchAsync(branchConfig.Value.BranchId);
            }

            _isRunning = true;
            _logger.LogInformation("KitchenAutoPrintService started. Auto-print enabled: {Enabled}", _isEnabled);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to start KitchenAutoPrintService");
            // Detaching the handler here keeps a retried StartAsync from subscribing twice, and
            // _isRunning stays false.
            _hubService.OnOrderAppearedInKitchen -= HandleOrderAppearedInKitchen;
            throw;
        }
    }

    /// <summary>
    /// Stop the auto-print service. Disconnects from SignalR.
    /// </summary>
    public async Task StopAsync()
    {
        if (!_isRunning)
        {
            return;
        }

        _logger.LogInformation("Stopping KitchenAutoPrintService");

        // Unsubscribe from events
        _hubService.OnOrderAppearedInKitchen -= HandleOrderAppearedInKitchen;

        // Cancel any pending operations
        _cancellationTokenSource?.Cancel();

        // Disconnect from the SignalR hub
        await _hubService.DisconnectAsync();

        // The cached source list survives, so a later StartAsync rereads the flag and the printers
        // but reuses these sources.
        _isRunning = false;
        _logger.LogInformation("KitchenAutoPrintService stopped");
    }

    /// <summary>
    /// Enable or disable auto-print. Persists the setting.
    /// </summary>
    public async Task SetAutoPrintEnabledAsync(bool enabled)
    {
        // The flag in memory changes first, so the next hub event uses the new value.
        _isEnabled = enabled;
        await _platformContext.SetSecureValueAsync(AutoPrintEnabledKey, enabled.ToString());
        _logger.LogInformation("Auto-print enabled set to {Enabled}", enabled);
    }

    /// <summary>
    /// Get the list of order sources that trigger auto-print.
    /// </summary>
    public async Task<List<OrderSource>> GetEnabledOrderSourcesAsync()
    {
        if (_enabledSources != null)
        {
            return _enabledSources;
        }

        try
        {
            var json = await _platformContext.GetSecureValueAsync(EnabledSourcesKey);
            if (!string.IsNullOrEmpty(json))
            {
                // Stored JSON "null" deserialises to null and falls back to the defaults, while
                // malformed JSON throws and is caught below.
                _enabledSources = System.Text.Json.JsonSerializer.Deserialize<List<OrderSource>>(json)
                    ?? GetDefaultSources();
            }
            else
            {
                _enabledSources = GetDefaultSources();
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to load enabled sources, using defaults");
            _enabledSources = GetDefaultSources();
        }

        return _enabledSources;
    }

    /// <summary>
    /// Set which order sources should trigger auto-print.
    /// </summary>
    public async Task SetEnabledOrderSourcesAsync(List<OrderSource> sources)
    {
        // Keeps the caller's list instance rather than a copy, so later changes to that list
        // change the filtering as well.
        _enabledSources = sources;
        var json = System.Text.Json.JsonSerializer.Serialize(sources);
        await _platformContext.SetSecureValueAsync(EnabledSourcesKey, json);
        _logger.LogInformation("Enabled order sources updated: {Sources}", string.Join(", ", sources));
    }

    /// <summary>
    /// Manually trigger a print for a specific order.
    /// </summary>
    public async Task<PrintResult> PrintOrderManuallyAsync(Guid orderId, string orderNumber, OrderSource orderSource)
    {
        // OrderType and TableName are left null, so the ticket falls back to the fetched order's
        // values for both.
        var evt = new KitchenOrderAppearedEvent
        {
            OrderId = orderId,
            OrderNumber = orderNumber,
            OrderSource = orderSource,
            SentAt = DateTime.UtcNow
        };

        // Skips the enabled and source checks, and isManual marks the ticket as a reprint.
        return await PrintOrderAsync(evt, isManual: true);
    }

    // ---------- Event Handlers ----------

    private async void HandleOrderAppearedInKitchen(KitchenOrderAppearedEvent evt)
    {
        // A disabled flag drops the event outright; it is not kept for later.
        if (!_isEnabled)
        {
            _logger.LogDebug("Auto-print disabled, skipping order {OrderNumber}", evt.OrderNumber);
            return;
        }

        var enabledSources = await GetEnabledOrderSourcesAsync();
        // With the default sources, any source not listed in GetDefaultSources is skipped.
        if (!enabledSources.Contains(evt.OrderSource))
        {
            _logger.LogDebug("Order source {Source} not enabled for auto-print, skipping order {OrderNumber}",
                evt.OrderSource, evt.OrderNumber);
            return;
        }

        // Queue the print job
        _logger.LogInformation("Queueing order {OrderNumber} for auto-print (source: {Source})",
            evt.OrderNumber, evt.OrderSource);
        // The event is queued before the drain starts, so a loop that is already running or just
        // starting will find it.
        _printQueue.Enqueue(evt);

        // Process queue in background (fire-and-forget)
        _ = ProcessPrintQueueAsync();
    }

    private async Task ProcessPrintQueueAsync()
    {
        // Only one print job at a time to avoid printer conflicts
        if (!await _printSemaphore.WaitAsync(0))
        {
            // WaitAsync(0) returns false at once when a drain holds the semaphore, and that drain
            // dequeues this job.
            return; // Already processing
        }

        try
        {
            // Jobs are awaited one at a time, and since PrintOrderAsync turns exceptions into
            // failed results, one bad order does not stop the loop.
            while (_printQueue.TryDequeue(out var evt))
            {
                await PrintOrderAsync(evt, isManual: false);
            }
        }
        finally
        {
            _printSemaphore.Release();
        }

        // A job queued while the semaphore was still held is picked up here.
        if (!_printQueue.IsEmpty)
        {
            // The recursive call is fire-and-forget, and if another drain has already taken the
            // semaphore it returns at once.
            _ = ProcessPrintQueueAsync();
        }
    }

    /// <summary>
    /// Returns a PrintResult for every outcome, including fetch failures, a missing printer and
    /// exceptions.
    /// </summary>
    private async Task<PrintResult> PrintOrderAsync(KitchenOrderAppearedEvent evt, bool isManual)
    {
        _logger.LogInformation("Printing KOT for order {OrderNumber} (manual: {IsManual})", evt.OrderNumber, isManual);

        try
        {
            // Get printer mapping
            if (_kitchenPrinters == null)
            {
                // A null mapping means no load has succeeded yet, so each print retries the load
                // before it continues.
                await LoadPrinterMappingAsync(CancellationToken.None);
            }

            // Get full order details for printing
            var orderResult = await _orderClient.GetOrderByIdAsync(evt.OrderId);
            // A failed fetch returns a failed result instead of throwing.
            if (!orderResult.IsSuccess || orderResult.Data == null)
            {
                var msg = $"Could not fetch order {evt.OrderId} for printing";
                _logger.LogWarning(msg);
                return PrintResult.Failed(msg);
            }

            // The order number comes from the order first and the type and table from the event
            // first; cancelled items are left out, quantities are cast to int (2.5 prints as 2),
            // and every item is marked new.
            var order = orderResult.Data;

            // Find kitchen printer
            var printer = _kitchenPrinters?.FirstOrDefault();
            // Only the first printer of the sorted list is used, and an empty list or a failed
            // reload ends the print here.
            if (printer == null)
            {
                var msg = "No kitchen printer configured for branch";
                _logger.LogWarning(msg);
                return PrintResult.Failed(msg);
            }

            // Build ticket data
            var ticketData = new KitchenTicketData
            {
                OrderNumber = order.OrderNumber ?? evt.OrderNumber,
                OrderType = evt.OrderType ?? order.Type.ToString(),
                TableName = evt.TableName ?? order.TableName,
                OrderTime = evt.SentAt,
                IsReprint = isManual,
                Items = order.Items?
                    .Where(i => i.Status != OrderItemStatus.Cancelled)
                    .Select(i => new KitchenTicketItem
                    {
                        Name = i.Name ?? string.Empty,
                        Quantity = (int)i.Quantity,
                        SpecialInstructions = i.Notes,
                        Modifiers = i.Modifiers?.Select(m => m.Name).ToList() ?? new List<string>(),
                        IsNew = true
                    })
                    .ToList() ?? new List<KitchenTicketItem>()
            };

            // Generate receipt bytes
            var receiptBytes = _receiptService.GenerateKitchenTicket(ticketData, printer.PaperWidth);

            // Send to printer
            var result = await SendToPrinterAsync(printer, receiptBytes);

            // The outcome is only logged here; queued jobs ignore the returned result.
            if (result.Success)
            {
                _logger.LogInformation("Successfully printed KOT for order {OrderNumber} to {PrinterName}",
                    evt.OrderNumber, printer.Name);
            }
            else
            {
                _logger.LogError("Failed to print KOT for order {OrderNumber}: {Error}",
                    evt.OrderNumber, result.ErrorMessage);
            }

            return result;
        }
        catch (Exception ex)
        {
            var msg = $"Exception printing KOT: {ex.Message}";
            _logger.LogError(ex, "Exception printing KOT for order {OrderNumber}", evt.OrderNumber);
            return PrintResult.Failed(msg, ex);
        }
    }

    /// <summary>
    /// Rebuilds _kitchenPrinters from the branch's printers, either stored on the device or
    /// fetched.
    /// </summary>
    private async Task LoadPrinterMappingAsync(CancellationToken cancellationToken)
    {
        try
        {
            var branchConfig = await _posConfig.GetBranchConfigAsync();
            if (branchConfig == null)
            {
                _logger.LogWarning("No branch configured, cannot load printer mapping");
                _kitchenPrinters = new List<PrinterDto>();
                return;
            }

            // Read-through cache: tries the API, falls back to stored on offline/failure.
            var stored = await _branchData.GetPrintersAsync(branchConfig.Value.BranchId);
            // Leaving the mapping null makes the next print attempt load it again.
            if (stored is null)
            {
                _logger.LogWarning("Failed to load printers, and none are stored on this device");
                _kitchenPrinters = null;
                return;
            }

            // Default printers come first, then lower DisplayOrder: A (not default, order 1) and B
            // (default, order 5) are sorted as B, A.
            _kitchenPrinters = stored.Value
                .Where(p => p.PrinterType == PrinterType.Kitchen)
                .OrderByDescending(p => p.IsDefault)
                .ThenBy(p => p.DisplayOrder)
                .ToList();

            _logger.LogInformation("Loaded {Count} kitchen printer(s) for branch", _kitchenPrinters.Count);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to load printer mapping");
            _kitchenPrinters = null;
        }
    }

    private async Task<PrintResult> SendToPrinterAsync(PrinterDto printer, byte[] data)
    {
        // ToLower makes the match case-insensitive, so "Network" is routed. A missing port falls
        // back to 9100. The when clause covers both "usb" and "local", so both need
        // LocalPrinterName. A null type or a missing address falls to the failure arm.
        return printer.ConnectionType?.ToLower() switch
        {
            "network" when !string.IsNullOrEmpty(printer.IpAddress) =>
                await _printerService.PrintToNetworkAsync(printer.IpAddress, printer.Port ?? 9100, data),

            "bluetooth" when !string.IsNullOrEmpty(printer.BluetoothAddress) =>
                await _printerService.PrintToBluetoothAsync(printer.BluetoothAddress, data),

            "usb" or "local" when !string.IsNullOrEmpty(printer.LocalPrinterName) =>
                await _printerService.PrintToLocalAsync(printer.LocalPrinterName, data),

            _ => PrintResult.Failed($"Invalid printer configuration: connection type '{printer.ConnectionType}' with missing address")
        };
    }

    private async Task<bool> GetAutoPrintEnabledInternalAsync()
    {
        try
        {
            var value = await _platformContext.GetSecureValueAsync(AutoPrintEnabledKey);
            // bool.TryParse ignores case, so "True" is enabled, while a missing or unparsable
            // value counts as disabled.
            return bool.TryParse(value, out var enabled) && enabled;
        }
        catch
        {
            // A storage error also leaves auto-print disabled.
            return false;
        }
    }

    private static List<OrderSource> GetDefaultSources()
    {
        return new List<OrderSource>
        {
            OrderSource.Pos,
            OrderSource.QrCode,
            OrderSource.WaiterApp,
            OrderSource.Delivery,
            OrderSource.TakeAway,
            OrderSource.OnlineWebsite
        };
    }
}
