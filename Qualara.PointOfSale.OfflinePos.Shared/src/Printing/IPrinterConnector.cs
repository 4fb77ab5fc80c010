namespace Qualara.PointOfSale.OfflinePos.Shared.Printing;

/// <summary>One way this device reaches a printer (network, Windows spooler, …), named by <see cref="Kind"/>.</summary>
public interface IPrinterConnector
{
    string Kind { get; }

    /// <summary>How the settings present this way of finding printers; null when it is not offered there.</summary>
    PrinterSource? Source { get; }

    Task<IReadOnlyList<PrinterChoice>> FindAsync();

    Task SendAsync(PrinterChoice printer, byte[] data, CancellationToken cancellation);
}

/// <summary>A printer as it is stored: the connector's kind, its address there and the name shown.</summary>
public sealed record PrinterChoice(string Kind, string Address, string Name);

public sealed record PrinterSource(string Title, string Hint, string NoneFound);
