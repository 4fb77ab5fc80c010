/*
 * One page of emails as an IPageResult, with a nullable overall count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailsPagedResult : IPageResult<EmailEntity>
{
	public IList<EmailEntity> Entries { get; set; }

	public int? OverallEntryCount { get; set; }


	public EmailsPagedResult()
	{
		// Empty by default, so an empty page needs no null check.
		Entries = new List<EmailEntity>();
	}
}
