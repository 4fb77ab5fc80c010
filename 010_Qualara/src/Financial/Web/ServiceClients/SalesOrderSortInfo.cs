/*
 * Sort request for sales orders: property, direction and an Optional EAV field system name.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderSortInfo
    {
        public Optional<string> EavFieldSystemName { get; set; }

        public SalesOrderSortProperty Property { get; set; }

        public SortDirection SortDirection { get; set; }
    }
}
