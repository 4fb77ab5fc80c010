/*
 * Command to log in through the predefined login option LoginOptionId within the tenant named by
 * TenantDomainName.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

public class LoginAsPredefinedUserCommand : ICommand
{
	public required int LoginOptionId { get; set; }

	public required string TenantDomainName { get; set; }
}
