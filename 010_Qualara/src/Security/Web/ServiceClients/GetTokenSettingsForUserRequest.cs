/*
 * Asks for a user's token settings within one unit. Both ids are required.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetTokenSettingsForUserRequest : IRequest
{
	public required int OrganizationalUnitId { get; set; }
		
	public required int UserId { get; set; }
}
