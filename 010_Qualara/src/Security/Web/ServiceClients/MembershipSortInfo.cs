/*
 * Sort key for memberships: a MembershipSortProperty and a SortDirection, both required at
 * construction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Security.Web.ServiceClients
{
    public class MembershipSortInfo
    {
        public required MembershipSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
