/*
 * One sort key for event log pages: the property to sort by and its direction, both required in
 * the object initializer.
 */
#nullable enable
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class EventLogRecordSortInfo
    {
        public required EventLogRecordSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
