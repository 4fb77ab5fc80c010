/*
 * Request contract with four Optional filters: an assignee user id, a BoolFilterOptions value for
 * the sales order reference, a Range of non-nullable DateTimeOffset, and a list of task ids to
 * leave out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksListRequest : IRequest
    {
        public Optional<int> AssigneeUserId { get; set; }
        public Optional<BoolFilterOptions> HasSalesOrderReference { get; set; }
        public Optional<Range<DateTimeOffset>> ScheduledForOrHasWorkLogInPeriod { get; set; }
        public Optional<IList<int>> TaskIdsToExclude { get; set; }
    }
}
