/*
 * Asks whether UserName is unique, given the required UserId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class IsUserNameUniqueRequest : IRequest 
{
	public required int UserId { get; set; }

	public required string UserName { get; set; }
}
