/*
 * Result pairing the credit note's int id with a ResultCode; when unset they hold 0 and the enum's
 * zero value.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    #region source file itself
    public class CreatePurchaseInvoiceCreditNoteResult
    {
        public int PurchaseInvoiceCreditNoteId
        {
            get;
            set;
        }

        public CreatePurchaseInvoiceCreditNoteResultCode ResultCode
        {
            get;
            set;
        }
    }
    #endregion
}
