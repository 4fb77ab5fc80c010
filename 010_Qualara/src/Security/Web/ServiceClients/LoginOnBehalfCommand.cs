/*
 * Command to log in on behalf of the user named UserName.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;

public class LoginOnBehalfCommand : ICommand
{
	public required string UserName { get; set; }
}
