/*
 * Ledger account record; Caption joins number and name with a space, such as "1000 Cash".
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record LedgerAccount(
    int Id,
    int Number,
    string Name,
    int? VatTypeId,
    bool AllowsManualEntries,
    bool SuppressVatIfContraAccount)
{
    public string Caption => $"{Number} {Name}";
}
