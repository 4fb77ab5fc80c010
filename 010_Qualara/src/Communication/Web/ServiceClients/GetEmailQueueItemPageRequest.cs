/*
 * Paged request for email queue items: required Offset and Count pick the page, the Optional
 * criteria mirror those of EmailQueueItemFilter, and SortInfo lists the sort keys.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailQueueItemPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<Range<System.DateTimeOffset?>> CreatedAtRange { get; set; }

	public Optional<IList<int>> CreatedByUserIds { get; set; }

	public Optional<BoolFilterOptions> HasBeenRequeued { get; set; }

	/// <summary>
	/// Nullable flag for whether the page result should fill OverallEntryCount.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }

	public required int Offset { get; set; }

	public Optional<string> ProcessingResultErrorPattern { get; set; }

	public Optional<IList<EmailProcessingResultKind>> ProcessingResultKinds { get; set; }

	public Optional<SelectedIds> SelectedIds { get; set; }

	public IList<EmailQueueItemSortInfo> SortInfo { get; set; }

	public Optional<Range<System.DateTimeOffset?>> UpdatedAtRange { get; set; }


	public GetEmailQueueItemPageRequest()
	{
		// Empty by default, so no sort keys are sent unless added.
		SortInfo = new List<EmailQueueItemSortInfo>();
	}
}
