/*
 * Describes one sort key for user lists. Both fields must be set at creation.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Security.Web.ServiceClients;

public class UserSortInfo
{
    public required UserSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
