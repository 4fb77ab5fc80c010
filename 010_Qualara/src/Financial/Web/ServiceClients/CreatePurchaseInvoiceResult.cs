/*
 * Result of creating a purchase invoice: a code, a duplicates check, both an Id and a
 * PurchaseInvoiceId, and the invoice Identifier. The debugger view built by DebuggerDisplay shows
 * only Id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Diagnostics;

    #region source file itself
    [DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreatePurchaseInvoiceResult
    {
        public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreatePurchaseInvoiceResultCode Code
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }

        public int PurchaseInvoiceId
        {
            get;
            set;
        }

        public string PurchaseInvoiceIdentifier
        {
            get;
            set;
        }
    }
    #endregion
}
