/*
 * Carries the window, id filter, search pattern and sort order for one page of groups. Count and
 * Offset must be set in the initializer, and SortInfo starts as an empty list rather than null.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetGroupPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<IList<int>> Ids { get; set; }
	
	/// <summary>
	/// Expected to be set from the application layer.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }	=	null;

	public required int Offset { get; set; }

	public Optional<string> SearchPattern { get; set; }

	public IList<GroupSortInfo> SortInfo { get; set; } = new List<GroupSortInfo>();
}
