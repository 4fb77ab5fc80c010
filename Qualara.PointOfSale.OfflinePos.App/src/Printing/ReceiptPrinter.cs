/*
 * Adds to the shared ESC/POS sending path, under the "printer_" setting prefix, a switch for
 * printing after each sale, a drawer-open command sent through the same connector, and a test
 * print.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Bonprinteren (ESC/POS-termalprinter).
/// </summary>
public sealed class ReceiptPrinter(Outbox outbox, IEnumerable<IPrinterConnector> connectors, SnapshotCatalog catalog,
                                   TimeProvider time)
    : EscPosPrinter(outbox, connectors, catalog, "printer_", "Bonprinter")
{
    /// <summary>
    /// Shares the base prefix "printer_" but not the kind, address or name suffixes.
    /// </summary>
    private const string AutoPrintKey = "printer_auto";

    /// <summary>Om bonen udskrives efter et salg — slået til som standard.</summary>
    public bool PrintAfterSale
    {
        // On by default: a missing key, or any value other than "false", reads as true; the setter
        // always stores an explicit value.
        get => Settings.GetSetting(AutoPrintKey) != "false";
        set => Settings.SetSetting(AutoPrintKey, value ? "true" : "false");
    }

    /// <summary>Åbner kasseskuffen via printeren.</summary>
    public async Task<string?> OpenDrawerAsync() => await SendAsync(EscPos.OpenDrawer);

    /// <summary>
    /// Goes through PrintAsync, so it uses the receipt width from the receipt settings; the
    /// timestamp is formatted with the invariant culture.
    /// </summary>
    public async Task<string?> PrintTestAsync() => await PrintAsync(
    [
        "<c>",
        "<b>Sapera Go<\\b>",
        "Testudskrift",
        "Æ Ø Å æ ø å",
        "<\\c>", "{line}",
        time.GetLocalNow().DateTime.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
        "{barcode:?T12345}",
    ]);
}
