/*
 * Two reference type strings whose values equal InventoryEntrySourceTypes.FinancialInvoiceItem and
 * PosSaleReturnItem.
 */
namespace Qualara.Inventory.Web.ServiceClients;
public static class InventoryExternalStockEntryReferenceTypes
{
    public const string InvoiceItemStockEntrySourceType = "InvoiceItem";
    public const string PosSaleReturnItem = "SaleReturnItem";
}
