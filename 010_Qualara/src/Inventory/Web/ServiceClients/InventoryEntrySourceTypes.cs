/*
 * Entry source type strings. Values drop the Financial or Pos prefix of their member names; for
 * example, PosSaleItem is "SaleItem", and FinancialSalesOrderItem is "SaleOrderItem". The invoice
 * item and sale return item values are repeated in InventoryExternalStockEntryReferenceTypes.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryEntrySourceTypes
{
    public const string FinancialInvoiceItem = "InvoiceItem";
    public const string FinancialPurchaseDeliveryItem = "PurchaseDeliveryItem";
    public const string FinancialPurchaseInvoiceItem = "PurchaseInvoiceItem";
    public const string FinancialSalesOrderItem = "SaleOrderItem";
    public const string ImportedNonStock = "ImportedNonStock";
    public const string PosSaleItem = "SaleItem";
    public const string PosSaleRefundItem = "SaleRefundItem";
    public const string PosSaleReturnItem = "SaleReturnItem";
}
