/*
 * Ten kinds numbered 1 to 10; no member is 0, so default(FinancialProductUsageKind) names none of
 * them.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum FinancialProductUsageKind
    {
        SalesOrderQuote = 1,
        SalesOrder = 2,
        Invoice = 3,
        Dispatch = 4,
        PurchaseOrder = 5,
        PurchaseDelivery = 6,
        PurchaseInvoice = 7,
        GiftCardType = 8,
        LoyaltyPrograms = 9,
        Discount = 10
    }
}
