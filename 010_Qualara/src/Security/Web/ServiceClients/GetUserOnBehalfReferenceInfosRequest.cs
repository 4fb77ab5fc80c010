/*
 * Asks for the on-behalf reference infos owned by the user OwnerUserId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetUserOnBehalfReferenceInfosRequest : IRequest
{
	public required int OwnerUserId { get; set; }
}
