/*
 * Sends a byte array through the Windows printer service to a loopback TCP listener and checks
 * that the exact bytes arrive. It then checks that printing to the same port after the listener
 * stops returns a failed result with a message.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging.Abstractions;
using WelbeRa.App.Platforms.Windows.Services;

namespace WelbeRa.Tests;

/// <summary>
/// Receipts and tickets reach network printers as raw bytes over TCP.
/// </summary>
public class WindowsPrinterServiceTests
{
    [Fact]
    public async Task Network_print_delivers_the_bytes_and_a_closed_port_is_a_failed_result()
    {
        var printer = new TcpListener(IPAddress.Loopback, 0);
        printer.Start();
        var port = ((IPEndPoint)printer.LocalEndpoint).Port;
        // The reader copies until the client closes the connection, so the comparison also shows
        // that the service closes its socket after sending.
        var received = Task.Run(async () =>
        {
            using var client = await printer.AcceptTcpClientAsync();
            using var copy = new MemoryStream();
            await client.GetStream().CopyToAsync(copy);
            return copy.ToArray();
        });

        var service = new WindowsPrinterService(NullLogger<WindowsPrinterService>.Instance);
        // The payload mixes non-printable bytes with text, so the comparison covers more than
        // plain ASCII.
        byte[] receipt = [0x1B, 0x40, .."TOTAL 4.500"u8.ToArray(), 0x0A, 0x1D, 0x56, 0x00];
        var printed = await service.PrintToNetworkAsync("127.0.0.1", port, receipt);
        Assert.True(printed.Success, printed.ErrorMessage);
        Assert.Equal(receipt, await received);
        printer.Stop();

        // With the listener stopped, the connection is refused.
        var refused = await service.PrintToNetworkAsync("127.0.0.1", port, receipt);
        Assert.False(refused.Success);
        Assert.False(string.IsNullOrEmpty(refused.ErrorMessage));
    }
}
