/*
 * One sort key: a required connection sort property paired with a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class EBikeConnectConnectionSortInfo
{
    public required EBikeConnectConnectionSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
