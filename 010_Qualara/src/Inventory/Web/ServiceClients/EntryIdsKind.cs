/*
 * Says whether a given list of entry IDs is to be included or excluded.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum EntryIdsKind
    {
        Include = 1,

        Exclude = 2,
    }
}
