/*
 * Journal states with fixed values; default(JournalState) is Pending, value 0.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public enum JournalState
{
    Pending = 0,
    Sent = 1,
    Changed = 2,
    Rejected = 3,
    Dropped = 4,
}
