/*
 * Asks for users, optionally limited to the ids in Ids.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetUsersRequest : IRequest
{
	public Optional<IList<int>> Ids { get; set; }
}
