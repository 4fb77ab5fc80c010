/*
 * Copy outcome: a result code, plus nullable failed stock allocations and a nullable reference to
 * the invoice.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopyInvoiceResult
    {

        public CopyInvoiceResultCode Code { get; set; }

        public FailedStockAllocations? FailedAllocations { get; set; }

        public InvoiceReference? Invoice { get; set; }
    }
}
