/*
 * Asks for the active token count of each user in the required UserIds.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetUsersActiveTokensCountsRequest : IRequest
{
	public required IList<int> UserIds { get; set; }
}
