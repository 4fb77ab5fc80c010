/*
 * Two entity names; the invoice literal equals FinancialNotificationActionEntityTypes.Invoice,
 * "Financial.Invoice".
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialPaymentLinkRelatedEntities
    {
        public const string Invoice = "Financial.Invoice";
        public const string SalesOrder = "Financial.SalesOrder";
    }
}
