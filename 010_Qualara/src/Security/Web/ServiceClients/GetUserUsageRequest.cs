/*
 * Asks for the usage of one user, named by its required Id.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetUserUsageRequest : IRequest
{
	public required int Id { get; set; }
}
