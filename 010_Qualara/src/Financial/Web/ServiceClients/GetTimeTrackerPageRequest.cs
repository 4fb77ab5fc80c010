/*
 * Parameters for a paged time-tracker query: required Offset and Count give the window, SortInfo
 * the ordering, and Optional properties filter by description pattern, started or completed state,
 * creation date and lists of sales order, task and user ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTimeTrackerPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; } = default!;

	public Optional<string> DescriptionPattern { get; set; } = default!;

	public bool? IncludeOverallEntryCount { get; set; } = default!;

	public Optional<BoolFilterOptions> IsCompleted { get; set; } = default!;

	public Optional<BoolFilterOptions> IsStarted { get; set; } = default!;

	public required int Offset { get; set; }

	public Optional<List<int>> SalesOrderIds { get; set; } = default!;

	public IList<TimeTrackerSortInfo> SortInfo { get; set; } = new List<TimeTrackerSortInfo>();

	public Optional<List<int>> TaskIds { get; set; } = default!;

	public Optional<List<int>> UserIds { get; set; } = default!;
}
