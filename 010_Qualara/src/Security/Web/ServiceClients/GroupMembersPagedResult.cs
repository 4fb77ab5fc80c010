/*
 * Holds one page of Membership entries, empty by default, with a nullable overall count, just like
 * GetMembershipsPageResult.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class GroupMembersPagedResult: IPageResult<Membership>
{
	public IList<Membership> Entries { get; set; } = new List<Membership>();

	public int? OverallEntryCount { get; set;}
}
