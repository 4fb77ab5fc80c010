/*
 * Sort keys for import operation pages, numbered 1 to 3 in declaration order.
 */
namespace Qualara.Dmr.Web.ServiceClients
{
    public enum DmrImportOperationSortProperty
    {
        StartedAt = 1,
        CompletedAt,
        Status
    }
}
