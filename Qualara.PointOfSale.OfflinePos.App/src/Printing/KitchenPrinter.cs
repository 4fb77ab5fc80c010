using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Køkkenprinteren (ESC/POS-termalprinter) til køkkenbonner, valgt for sig ved siden af bonprinteren.
/// </summary>
public sealed class KitchenPrinter(Outbox outbox, IEnumerable<IPrinterConnector> connectors, SnapshotCatalog catalog)
    : EscPosPrinter(outbox, connectors, catalog, "kitchen_printer_", "Køkkenprinter");
