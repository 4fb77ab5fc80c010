/*
 * Sort request for account groups that pairs a property with a direction. Both members are
 * required when the object is created.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountGroupSortInfo {
    public required AccountGroupSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
