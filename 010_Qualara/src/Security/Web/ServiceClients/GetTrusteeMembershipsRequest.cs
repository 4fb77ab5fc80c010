/*
 * Asks for trustee memberships, optionally limited to given ids and leaving out others.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetTrusteeMembershipsRequest : IRequest
{
	public Optional<IList<int>> Ids { get; set; }

	public Optional<IList<int>> IdsToExclude { get; set; }
}
