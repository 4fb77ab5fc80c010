/*
 * Dispatch sort keys, where Identifier is 1 and CreatedAt is 4.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DispatchSortProperty
    {
        Identifier = 1,
        CustomerName,
        Total,
        CreatedAt
    }
}
