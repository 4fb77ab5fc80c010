/*
 * One page of email queue items as an IPageResult, with a nullable overall count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailQueueItemPagedResult : IPageResult<EmailQueueItem>
{
	public IList<EmailQueueItem> Entries { get; set; }

	public int? OverallEntryCount { get; set; }


	public EmailQueueItemPagedResult()
	{
		// Empty by default, so an empty page needs no null check.
		Entries = new List<EmailQueueItem>();
	}
}
