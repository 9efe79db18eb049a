// Stands in for the network receipt/kitchen printer the POS app prints to (run the backend
// stand-in with --printer): it listens on 127.0.0.1 and writes each connection's bytes
// (ESC/POS as the app sends them) to a new file.
using System.Net;
using System.Net.Sockets;

namespace WelbeRa.Stubs.Api;

public static class PrinterStandIn
{
    /// <summary>Settings: PRINTER_PORT (default 9100), PRINTER_OUT (default ./printer-out).</summary>
    public static async Task RunAsync(IConfiguration config)
    {
        var port = int.Parse(config["PRINTER_PORT"] ?? "9100");
        var folder = Path.GetFullPath(config["PRINTER_OUT"] ?? "printer-out");
        Directory.CreateDirectory(folder);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"Printer stand-in listening on 127.0.0.1:{port}, writing jobs to {folder}");
        var jobs = 0;
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            var path = Path.Combine(folder, $"job-{DateTime.Now:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref jobs):0000}.bin");
            _ = Task.Run(async () =>
            {
                using (client)
                await using (var file = File.Create(path))
                    await client.GetStream().CopyToAsync(file);
                Console.WriteLine($"{path}: {new FileInfo(path).Length} bytes");
            });
        }
    }
}
