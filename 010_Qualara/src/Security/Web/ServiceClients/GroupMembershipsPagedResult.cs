/*
 * Holds one page of TrusteeOusMemberships entries, starting as an empty list, and a nullable
 * OverallEntryCount for the whole set.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class GroupMembershipsPagedResult: IPageResult<TrusteeOusMemberships>
{
	public IList<TrusteeOusMemberships> Entries { get; set; } = new List<TrusteeOusMemberships>();

	public int? OverallEntryCount { get; set;}
}
