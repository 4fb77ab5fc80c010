/*
 * Holds one page of Membership entries, starting as an empty list, and a nullable overall entry
 * count.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class GetMembershipsPageResult: IPageResult<Membership>
{
	public IList<Membership> Entries { get; set; } = new List<Membership>();

	public int? OverallEntryCount { get; set; }
}
