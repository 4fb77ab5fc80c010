/*
 * Asks for several trustees by a required list of ids.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetTrusteesRequest : IRequest
{
	public required IList<int> Ids { get; set; }
}
