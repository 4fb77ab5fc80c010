/*
 * Holds one page of LoginAuditOverview entries, empty by default, and a nullable count of all
 * matching entries.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class LoginAuditOverviewsPage : IPageResult<LoginAuditOverview>
{
	public IList<LoginAuditOverview> Entries { get; set; } = new List<LoginAuditOverview>();

	public int? OverallEntryCount { get; set; }
}
