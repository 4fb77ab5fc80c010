/*
 * Sort key for DMR import operations: a property and a direction, both marked required, so object
 * initializers must set both.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Dmr.Web.ServiceClients
{
    public class DmrImportOperationSortInfo
    {
        public required DmrImportOperationSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
