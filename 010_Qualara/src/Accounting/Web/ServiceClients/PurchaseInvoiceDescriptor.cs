/*
 * Identifies a purchase invoice by an optional id and an identifier string.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class PurchaseInvoiceDescriptor
    {
        public int? PurchaseInvoiceId { get; set; }
        public string PurchaseInvoiceIdentifier { get; set; }
    }
}
