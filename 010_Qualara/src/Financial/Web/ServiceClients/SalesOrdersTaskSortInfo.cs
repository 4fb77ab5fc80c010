/*
 * Sort request over tasks of many sales orders; both members are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersTaskSortInfo
    {
        public required SalesOrdersTaskSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
