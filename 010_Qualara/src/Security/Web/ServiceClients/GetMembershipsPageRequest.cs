/*
 * Describes one page of memberships. Offset and Count are required and SortInfo starts as an empty
 * list. Optional search patterns on group, trustee and unit names, plus a creator id, narrow the
 * rows.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetMembershipsPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<int> CreatedBy { get; set; }
	
	public Optional<string> GroupNameSearchPattern { get; set; }

	/// <summary>
	/// Expected to be set from the application layer.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }	= null;

	public required int Offset { get; set; }

	public Optional<string> OuNameSearchPattern { get; set; }

	public IList<MembershipSortInfo> SortInfo { get; set; } = new List<MembershipSortInfo>();

	public Optional<string> TrusteeNameSearchPattern { get; set; }
}
