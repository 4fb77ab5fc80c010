/*
 * Holds the result code from processing import draft entries.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProcessImportAccountingDraftEntriesResult
    {
        public ProcessImportAccountingDraftEntriesResultCode ResultCode { get; set; }
    }
}
