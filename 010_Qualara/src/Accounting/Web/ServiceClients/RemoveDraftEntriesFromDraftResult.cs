/*
 * Reports the outcome of removing draft entries as one result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftEntriesFromDraftResult
{
    public RemoveDraftEntriesFromDraftResultCode ResultCode { get; set; }
}
