/*
 * Appendix source type strings. Most values drop the Financial prefix found in their member names,
 * and SyncToolBreakdown's value does not match its name, so compare against the constants rather
 * than against member names.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryAppendixSourceTypes
{
    public const string FinancialInvoice = "Invoice";
    public const string FinancialPurchaseDelivery = "PurchaseDelivery";
    public const string FinancialPurchaseInvoice = "PurchaseInvoice";
    public const string FinancialSalesOrder = "SalesOrder";
    public const string PosSale = "PosSale";
    public const string SyncToolBreakdown = "Anbrud";
}
