using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// En termalprinter (ESC/POS): bonprinteren og køkkenprinteren er samme slags enhed,
/// og hver skal kunne vælges for sig.
/// </summary>
public abstract class EscPosPrinter(
    Outbox outbox, IEnumerable<IPrinterConnector> connectors, SnapshotCatalog catalog,
    string keyPrefix, string name)
{
    /// <summary>
    /// Every send, including opening the drawer, is cancelled after 15 seconds and reported as a
    /// message.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    protected Outbox Settings { get; } = outbox;
    /// <summary>
    /// Copied once so the same connectors are searched on every send.
    /// </summary>
    public IReadOnlyList<IPrinterConnector> Connectors { get; } = connectors.ToList();

    /// <summary>Den valgte printer — <c>null</c> når ingen (endnu) er valgt.</summary>
    public PrinterChoice? Current =>
        Settings.GetSetting(keyPrefix + "kind") is { } kind && Settings.GetSetting(keyPrefix + "address") is { } address
            ? new PrinterChoice(kind, address, Settings.GetSetting(keyPrefix + "name") ?? address)
            : null;

    /// <summary>
    /// Passing null clears all three keys, so Current becomes null again.
    /// </summary>
    public void Choose(PrinterChoice? printer)
    {
        Settings.SetSetting(keyPrefix + "kind", printer?.Kind);
        Settings.SetSetting(keyPrefix + "address", printer?.Address);
        Settings.SetSetting(keyPrefix + "name", printer?.Name);
    }

    /// <summary>Udskriver linjerne i bonens bredde. Returnerer <c>null</c> ved succes,
    /// ellers den tekst der skal vises.</summary>
    public async Task<string?> PrintAsync(IReadOnlyList<string> lines) =>
        await SendAsync(EscPos.ToEscPos(lines, ReceiptLayout.From(catalog.LoadSettings("PosReceiptPrinter")).TotalWidth));

    /// <summary>Sender bytes til den valgte printer — <c>null</c> ved succes, ellers en tekst til brugeren.</summary>
    protected async Task<string?> SendAsync(byte[] data)
    {
        PrinterChoice? printer = Current;
        // The display name is localised and lower-cased to fit into the sentence.
        if (printer is null) return Texts.LF("Ingen {0} valgt (⚙ Indstillinger)", Texts.L(name).ToLowerInvariant());
        // Only the first connector whose Kind equals the stored kind is used.
        IPrinterConnector? connector = Connectors.FirstOrDefault(it => it.Kind == printer.Kind);
        if (connector is null) return Texts.LF("Denne enhed kan ikke nå en {0}-printer", printer.Kind);
        try
        {
            using CancellationTokenSource timeout = new(Timeout);
            // The timeout surfaces as an exception and is caught below like any other send
            // failure.
            await connector.SendAsync(printer, data, timeout.Token);
            return null;
        }
        catch (Exception error) when (error is not OutOfMemoryException)
        {
            // Errors become text for the user instead of propagating, so callers check for
            // non-null.
            return Texts.LF("Printeren {0} svarer ikke: {1}", printer.Name, error.Message);
        }
    }
}
