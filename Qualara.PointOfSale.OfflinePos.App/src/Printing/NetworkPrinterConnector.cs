using System.Net.Sockets;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// A printer on the network, reached over raw TCP ("host" or "host:port", port 9100 when none is given).
/// Such printers are typed in by their address, so there is nothing to find.
/// </summary>
public sealed class NetworkPrinterConnector : IPrinterConnector
{
    private const int RawPort = 9100;

    public string Kind => "network";

    public PrinterSource? Source => null;

    public Task<IReadOnlyList<PrinterChoice>> FindAsync() => Task.FromResult<IReadOnlyList<PrinterChoice>>([]);

    public async Task SendAsync(PrinterChoice printer, byte[] data, CancellationToken cancellation)
    {
        var (host, port) = Split(printer.Address);
        using var client = new TcpClient();
        await client.ConnectAsync(host, port, cancellation);
        await using var stream = client.GetStream();
        await stream.WriteAsync(data, cancellation);
        await stream.FlushAsync(cancellation);
    }

    private static (string Host, int Port) Split(string address)
    {
        var colon = address.LastIndexOf(':');
        return colon > 0 && address.IndexOf(':') == colon && int.TryParse(address[(colon + 1)..], out var port)
            ? (address[..colon].Trim(), port)
            : (address.Trim(), RawPort);
    }
}
