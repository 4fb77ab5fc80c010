/*
 * Sort order for dispatch lists: a property and a direction, both required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class DispatchSortInfo
{
    public required DispatchSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
