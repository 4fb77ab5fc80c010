/*
 * Result of creating an invoice: a code, a reference to the invoice, failed stock allocations and
 * a duplicates-check result. None of these is initialised here, so each holds its type's default
 * until set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    #region source file itself
    public class CreateInvoiceResult
    {
        public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreateInvoiceResultCode Code
        {
            get;
            set;
        }

        public FailedStockAllocations FailedAllocations
        {
            get;
            set;
        }

        public InvoiceReference Invoice
        {
            get;
            set;
        }
    }
    #endregion
}
