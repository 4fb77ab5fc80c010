/*
 * Entry settlement outcomes: Success 1, then five failure reasons 2 to 6.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PerformEntriesSettlementResultCode
{
    Success = 1,
    DifferentActor,
    NoActor,
    DifferentEntryKind,
    NotSupportedEntryKind,
    SameSign,
}
