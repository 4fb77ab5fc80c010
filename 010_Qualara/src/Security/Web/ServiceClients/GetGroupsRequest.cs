/*
 * Filters a list of groups by ids to include and by ids or names to exclude. Every filter is
 * Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetGroupsRequest : IRequest 
{
	public Optional<IList<int>> Ids { get; set; }
	
	public Optional<IList<int>> IdsToExclude { get; set; }

	public Optional<IReadOnlyList<string>> NamesToExclude { get; set; }
}
