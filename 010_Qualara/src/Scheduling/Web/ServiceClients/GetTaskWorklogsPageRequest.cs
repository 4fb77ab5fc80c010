/*
 * Paging request for task worklogs that implements IGetEntryPageRequestBase. Count and Offset are
 * required. IncludeOverallEntryCount is a plain nullable bool, while the IsBooked, TaskIds,
 * UserIds and WorklogDate filters are Optional wrappers. WorklogDate is a Range of nullable
 * DateTimeOffset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskWorklogsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<BoolFilterOptions> IsBooked { get; set; }
        public required int Offset { get; set; }
        public IList<TaskWorklogSortInfo> SortInfo { get; set; }
        public Optional<IList<int>> TaskIds { get; set; }
        public Optional<IList<int>> UserIds { get; set; }
        public Optional<Range<DateTimeOffset?>> WorklogDate { get; set; }

        public GetTaskWorklogsPageRequest()
        {
            // SortInfo starts as an empty list, so a caller can add sort entries without creating
            // the list first.
            SortInfo = new List<TaskWorklogSortInfo>();
        }
    }
}
