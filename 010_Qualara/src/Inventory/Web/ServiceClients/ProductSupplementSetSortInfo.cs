/*
 * Names one supplement set property and a direction to sort by, and object initializers must set
 * both.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplementSetSortInfo
{
    public required ProductSupplementSetSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
