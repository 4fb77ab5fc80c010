/*
 * Logs in to the given organizational unit and yields a LoginResult.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

public class LoginToOrganizationalUnitCommand : ICommandWithResult<LoginResult>
{
		public required int OrganizationalUnitId { get; set; }
}
