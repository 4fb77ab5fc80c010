/*
 * Request for the ids of emails matching a required EmailFilter.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailIdsRequest : IRequest
{
	public required EmailFilter Filter { get; set; }
}
