/*
 * Result holding only a ResultKind, which stays at the enum's zero value when not set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    #region source file itself
    public class CreateOutgoingPaymentsExportFileResult
    {
        public CreateOutgoingPaymentsExportFileResultKind ResultKind
        {
            get;
            set;
        }
    }
    #endregion
}
