/*
 * Asks for the login options of the tenant named by TenantDomainName.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetLoginOptionsRequest : IRequest 
{
	public required string TenantDomainName { get; set; }
}
