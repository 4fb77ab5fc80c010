/*
 * Criteria for selecting email queue items, all Optional: created and updated date ranges,
 * creating users, requeue state, processing error pattern and kinds, and selected ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailQueueItemFilter
{
	public Optional<Range<System.DateTimeOffset?>> CreatedAtRange { get; set; }

	public Optional<IList<int>> CreatedByUserIds { get; set; }

	public Optional<BoolFilterOptions> HasBeenRequeued { get; set; }

	public Optional<string> ProcessingResultErrorPattern { get; set; }

	public Optional<IList<EmailProcessingResultKind>> ProcessingResultKinds { get; set; }

	public Optional<SelectedIds> SelectedIds { get; set; }

	public Optional<Range<System.DateTimeOffset?>> UpdatedAtRange { get; set; }
}
