/*
 * Asks for one user. QueryBy is required, while Id and Name are Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

public class GetUserRequest : IRequest 
{
	public Optional<int> Id { get; set; }

	public Optional<string> Name { get; set; }

	public required QueryUserBy QueryBy { get; set; }
}
