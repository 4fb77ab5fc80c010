/*
 * Logs into the template named TemplateName and yields a LoginResult.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Batching;

public class LoginIntoTemplateCommand : ICommandWithResult<LoginResult>
{
	public required string TemplateName { get; set; }
}
