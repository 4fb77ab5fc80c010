/*
 * Chooses between inheriting the category's payment term and a specific term id.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class PaymentTermOverrideMode
    {
        public bool InheritPaymentTermFromCategory { get; set; }
        public int? PaymentTermId { get; set; }
    }
}
