/*
 * Draft entry removal outcomes: Success 1, then two failure reasons.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RemoveDraftEntriesFromDraftResultCode
{
    Success = 1,
    InsufficientPermissions,
    NothingToRemove,
}
