/*
 * Password login command within a required tenant, by user name or e-mail. OneTimePassword is its
 * only Optional member, and the rest must be set.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

public class LoginCommand : ICommand
{
	public Optional<string> OneTimePassword { get; set; }

	public required string Password { get; set; }

	/// <summary>
	/// Mandatory.
	/// </summary>
	public required string TenantDomainName { get; set; }

	public required string UserNameOrEMail { get; set; }		
}
