/*
 * Asks for one predefined user login option by its required Id.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetPredefinedUserLoginOptionRequest : IRequest 
{
	public required int Id { get; set; }
}
