/*
 * Holds the stock appendix source type for purchase orders, the string "PurchaseOrder".
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseOrderStockConstants
{
    public const string PurchaseOrderStockAppendixSourceType = "PurchaseOrder";
}
