/*
 * Asks whether EMail is unique, given the required UserId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class IsEMailUniqueRequest : IRequest 
{
	public required string EMail { get; set; }

	public required int UserId { get; set; }
}
