// Stand-in for a network receipt, kitchen or label printer (raw TCP, ESC/POS or ZPL; NetworkPrinterConnector sends to
// it): listens on 127.0.0.1 at its port and appends the bytes of each job to {output}/printer-{port}.bin.
using System.Net;
using System.Net.Sockets;

namespace Qualara.Stubs.Devices;

public sealed class Printer(int port, string output, ILogger<Printer> logger) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stopping)
    {
        Directory.CreateDirectory(output);
        var file = Path.Combine(output, $"printer-{port}.bin");
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        logger.LogInformation("Printer on 127.0.0.1:{Port} writes to {File}", port, file);
        try
        {
            while (!stopping.IsCancellationRequested)
            {
                using var client = await listener.AcceptTcpClientAsync(stopping);
                using var job = new MemoryStream();
                await client.GetStream().CopyToAsync(job, stopping);
                await using (var kept = new FileStream(file, FileMode.Append))
                    job.WriteTo(kept);
                logger.LogInformation("Printer {Port}: {Bytes} bytes", port, job.Length);
            }
        }
        catch (OperationCanceledException) when (stopping.IsCancellationRequested)
        {
        }
        finally
        {
            listener.Stop();
        }
    }
}
