/*
 * Pairs a required sort property with a required sort direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class SortInfo
    {
        public required SortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
