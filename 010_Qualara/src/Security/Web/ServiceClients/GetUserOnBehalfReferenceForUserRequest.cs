/*
 * Asks for the on-behalf reference given by the required UserOnBehalfId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetUserOnBehalfReferenceForUserRequest : IRequest
{
	public required int UserOnBehalfId { get; set; }
}
