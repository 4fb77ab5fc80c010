/*
 * Currency record holding an ISO code, a name and a default flag.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record LedgerCurrency(int Id, string IsoCode, string Name, bool IsDefault);
