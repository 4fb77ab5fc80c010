/*
 * Sync states of an Aiia account, from Queued to Finished or Failed.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AiiaAccountSyncStatus
    {
        Queued = 1,
        Updating,
        Finished,
        Failed
    }
}
