using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// Describes what printer communication methods are available on this platform.
/// </summary>
public class PrinterCapabilities
{
    public bool SupportsUsb { get; set; }
    public bool SupportsBluetooth { get; set; }
    public bool SupportsNetwork { get; set; }
    public string? BluetoothNote { get; set; }
    public string? UsbNote { get; set; }
}

/// <summary>
/// A printer discovered during a hardware scan (USB or Bluetooth).
/// </summary>
public class DiscoveredPrinter
{
    public string Name { get; set; } = string.Empty;
    public string Address { get; set; } = string.Empty;
    public bool IsPaired { get; set; }
}

/// <summary>
/// Printer configuration info.
/// </summary>
public class PrinterInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public PrinterConnectionType ConnectionType { get; set; }
    public string? IpAddress { get; set; }
    /// <summary>
    /// The port defaults to 9100, the usual raw network port for printers.
    /// </summary>
    public int Port { get; set; } = 9100;
    public string? BluetoothAddress { get; set; }
    public string? LocalPrinterName { get; set; }
    /// <summary>
    /// Paper width is in millimetres, not characters.
    /// </summary>
    public int PaperWidth { get; set; } = 80; // mm
}

/// <summary>
/// Result of a print operation.
/// </summary>
public class PrintResult
{
    public bool Success { get; set; }
    public string? ErrorMessage { get; set; }
    public Exception? Exception { get; set; }

    /// <summary>
    /// On success both ErrorMessage and Exception stay null; only Failed fills them.
    /// </summary>
    public static PrintResult Successful() => new() { Success = true };
    public static PrintResult Failed(string message, Exception? ex = null) =>
        new() { Success = false, ErrorMessage = message, Exception = ex };
}
