namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;

/// <summary>
/// Password login for a Seldatix option, chosen by LoginOptionId, within a tenant.
/// </summary>
public class LoginWithSeldatixCredentialsCommand : ICommand
{
	public required int LoginOptionId { get; set; }
		
	public required string Password { get; set; }

	public required string TenantDomainName { get; set; }

	public required string UserName { get; set; }
}
