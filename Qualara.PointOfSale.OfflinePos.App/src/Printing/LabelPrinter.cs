/*
 * Keeps the chosen label printer and its resolution as string settings in the outbox, and sends
 * label ZPL to it through a matching connector. PrintAsync renders each label with its copies into
 * one ZPL string, encodes it as UTF-8 and passes it to SendAsync. SendAsync finds the connector by
 * the printer's kind and sends within a 20-second timeout. Every outcome is a string: null on
 * success, otherwise a localized message. Choose must have stored a printer before any print can
 * succeed.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Printing;

using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using System.Globalization;
using System.Text;

/// <summary>The label path: the template filled in, the choice of 8 or 12 dots per mm
/// (203/300 dpi), and the bytes handed to whichever printer the user has picked.</summary>
public sealed class LabelPrinter
{
    /// <summary>
    /// Holds the printer choice and resolution settings read by Current and DotsPerMm.
    /// </summary>
    private readonly Outbox           outbox;
    private readonly SnapshotCatalog  catalog;
    private const string KindKey = "label_printer_kind", AddressKey = "label_printer_address",
        NameKey = "label_printer_name", ResolutionKey = "label_printer_dpmm";

    public LabelPrinter(Outbox outbox, IEnumerable<IPrinterConnector> connectors, SnapshotCatalog catalog)
    {
        this.outbox      = outbox;
        this.catalog     = catalog;
        // Copied into a list once, so each SendAsync lookup does not re-enumerate the sequence.
        this.Connectors  = connectors.ToList();
    }

    public IReadOnlyList<IPrinterConnector> Connectors { get; }

    /// <summary>
    /// Null unless both kind and address are stored; the name falls back to the address.
    /// </summary>
    public PrinterChoice? Current => outbox.GetSetting(KindKey) is { } kind &&
        outbox.GetSetting(AddressKey) is { } address
            ? new PrinterChoice(kind, address, outbox.GetSetting(NameKey) ?? address)
            : null;

    public int DotsPerMm
    {
        // Anything but 8 or 12 reads as 8, so an unset, unparsable or stored 10 value prints at 8
        // dots per mm.
        get => int.TryParse(outbox.GetSetting(ResolutionKey), CultureInfo.InvariantCulture, out var value) &&
            value is 8 or 12 ? value : 8;
        set => outbox.SetSetting(ResolutionKey, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reloads the settings on each read; PrintAsync takes it once per call.
    /// </summary>
    public LabelFormat Format => LabelFormat.From(catalog.LoadSettings("Labels"));

    /// <summary>
    /// Passing null writes null for all three keys together.
    /// </summary>
    public void Choose(PrinterChoice? printer)
    {
        outbox.SetSetting(KindKey, printer?.Kind);
        outbox.SetSetting(AddressKey, printer?.Address);
        outbox.SetSetting(NameKey, printer?.Name);
    }

    /// <summary>Prints each label with its copies. Returns null when all went well, otherwise
    /// the message saying why.</summary>
    public async Task<string?> PrintAsync(IReadOnlyList<(LabelData Label, int Copies)> labels)
    {
        var format = Format;
        // Labels with zero or negative copies are skipped; when none remain nothing is sent and
        // null (success) is returned.
        var zpl    = string.Concat(labels.Where(it => it.Copies > 0)
            .Select(it => format.ToZpl(it.Label, it.Copies, DotsPerMm)));
        return zpl.Length == 0 ? null : await SendAsync(Encoding.UTF8.GetBytes(zpl));
    }

    /// <summary>Sends ready-made ZPL to the chosen printer.</summary>
    public Task<string?> PrintZplAsync(string zpl) => SendAsync(Encoding.UTF8.GetBytes(zpl));

    /// <summary>Prints one sample label through the chosen printer.</summary>
    public Task<string?> PrintTestAsync() => PrintAsync(
        [(new("TEST-1", "Sapera Go · Æ Ø Å", "5701234567892", 199.95m, null, null, null, null), 1)]);

    private async Task<string?> SendAsync(byte[] data)
    {
        if (Current is not { } printer) return Texts.L("Ingen labelprinter valgt (⚙ Indstillinger)");
        // The first connector whose Kind matches the stored kind is used.
        if (Connectors.FirstOrDefault(it => it.Kind == printer.Kind) is not { } connector)
            return Texts.LF("Denne enhed kan ikke nå en {0}-printer", printer.Kind);
        try
        {
            // If the connector throws when the token cancels, that is reported below like any
            // other failure.
            using var timeout = new CancellationTokenSource(Timeout);
            await connector.SendAsync(printer, data, timeout.Token);
            return null;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Every exception except OutOfMemoryException becomes a message carrying the printer
            // name and the exception's message.
            return Texts.LF("Printeren {0} svarer ikke: {1}", printer.Name, ex.Message);
        }
    }

    /// <summary>
    /// Shared by every send.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
}
