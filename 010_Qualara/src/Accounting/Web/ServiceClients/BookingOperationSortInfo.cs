/*
 * Sort request for booking operations, naming the property and the direction; both are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class BookingOperationSortInfo
    {
        public required BookingOperationSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
