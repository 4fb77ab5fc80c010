/*
 * Outcomes of processing import draft entries: Success 1, then two failures.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ProcessImportAccountingDraftEntriesResultCode
{
    Success = 1,
    NothingToProcess,
    TargetDraftNotExist,
}
