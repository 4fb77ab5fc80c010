/*
 * Asks for a single trustee by its required Id.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetTrusteeRequest : IRequest
{
	public required int Id { get; set; }
}
