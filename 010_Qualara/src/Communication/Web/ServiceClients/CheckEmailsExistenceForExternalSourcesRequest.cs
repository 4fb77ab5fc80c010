/*
 * Request to check emails for a list of external source ids of one external source type; both are
 * required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CheckEmailsExistenceForExternalSourcesRequest : IRequest
{
	public required IList<int> ExternalSourceIds { get; set; }

	public required string ExternalSourceType { get; set; }
}
