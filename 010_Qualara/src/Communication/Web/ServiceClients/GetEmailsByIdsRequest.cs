/*
 * Request loading emails for a required list of ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailsByIdsRequest : IRequest
{
	public required IList<int> Ids { get; set; }
}
