/*
 * Result pairing a result code with an int Id; when nothing sets them, each keeps its type's zero
 * default.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    #region source file itself
    public class CreateInvoiceEanRequisitionResult
    {
        public CreateInvoiceEanRequisitionResultCode Code
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }
    }
    #endregion
}
