/*
 * Time tracker sort; an initializer must set both property and direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TimeTrackerSortInfo
    {
        public required TimeTrackerSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
