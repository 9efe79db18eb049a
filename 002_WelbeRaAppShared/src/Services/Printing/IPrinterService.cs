using WelbeRa.App.Shared.Models.Printing;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// Service for printing to thermal receipt printers.
/// </summary>
public interface IPrinterService
{
    /// <summary>
    /// Gets the printer capabilities for the current platform.
    /// </summary>
    /// <returns>The printer capabilities.</returns>
    PrinterCapabilities GetCapabilities();

    /// <summary>
    /// Discovers available Bluetooth printers.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>List of discovered printers.</returns>
    Task<List<DiscoveredPrinter>> DiscoverBluetoothPrintersAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends data to a network printer.
    /// </summary>
    /// <param name="ipAddress">The printer IP address.</param>
    /// <param name="port">The printer port.</param>
    /// <param name="data">The ESC/POS data to send.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The print result.</returns>
    Task<PrintResult> PrintToNetworkAsync(string ipAddress, int port, byte[] data, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends data to a Bluetooth printer.
    /// </summary>
    /// <param name="deviceAddress">The Bluetooth device MAC address.</param>
    /// <param name="data">The ESC/POS data to send.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The print result.</returns>
    Task<PrintResult> PrintToBluetoothAsync(string deviceAddress, byte[] data, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends data to a Windows printer.
    /// </summary>
    /// <param name="printerName">The printer name.</param>
    /// <param name="data">The ESC/POS data to send.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The print result.</returns>
    Task<PrintResult> PrintToLocalAsync(string printerName, byte[] data, CancellationToken cancellationToken = default);

    /// <summary>
    /// Tests the connection to a printer.
    /// </summary>
    /// <param name="printer">The printer to test.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>True if the connection succeeded; otherwise false.</returns>
    Task<bool> TestConnectionAsync(PrinterInfo printer, CancellationToken cancellationToken = default);

    /// <summary>
    /// Opens a cash drawer connected to the receipt printer.
    /// </summary>
    /// <param name="printer">The printer the drawer is attached to.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The print result.</returns>
    Task<PrintResult> OpenCashDrawerAsync(PrinterInfo printer, CancellationToken cancellationToken = default);
}
