/*
 * Declares two classes of "Financial."-prefixed strings: entity types and action types for
 * notification actions. In both classes each literal is "Financial." followed by the member name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialNotificationActionEntityTypes
    {
        public const string EanInvoice = "Financial.EanInvoice";
        public const string Invoice = "Financial.Invoice";
        public const string PurchaseInvoiceApprovalRequest = "Financial.PurchaseInvoiceApprovalRequest";
        /// <summary>
        /// The literal is "Financial.SaleOrder", which differs from the "Financial.SalesOrder" in
        /// FinancialPaymentLinkRelatedEntities, so the two constants are not interchangeable.
        /// </summary>
        public const string SaleOrder = "Financial.SaleOrder";
    }

    public static class FinancialNotificationActionTypes
    {
        public const string EanInvoiceNotSent = "Financial.EanInvoiceNotSent";
        public const string InvoicePaymentIsBlocked = "Financial.InvoicePaymentIsBlocked";
        public const string PurchaseInvoiceApprovalApproved = "Financial.PurchaseInvoiceApprovalApproved";
        public const string PurchaseInvoiceApprovalRejected = "Financial.PurchaseInvoiceApprovalRejected";
        public const string PurchaseInvoiceApprovalRequested = "Financial.PurchaseInvoiceApprovalRequested";
        public const string WebshopSaleOrderCreated = "Financial.WebshopSaleOrderCreated";
    }
}
