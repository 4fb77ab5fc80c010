/*
 * Carries a purchase invoice id as the result of a copy.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopyPurchaseInvoiceResult
    {

        public int PurchaseInvoiceId { get; set; }
    }
}
