/*
 * Asks for users or groups by a required List, not an IList, of ids.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

using System.Collections.Generic;

public class GetUsersOrGroupsRequest : IRequest
{
	public required List<int> UsersOrGroupsIds { get; set; }
}
