/*
 * Logs in with a refresh token within a tenant and yields a RefreshTokenLoginResult.
 * IssueRefreshToken says whether a new refresh token is wanted.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

public class LoginWithRefreshTokenCommand : ICommandWithResult<RefreshTokenLoginResult>
{
	public required bool IssueRefreshToken { get; set; }

	public required string RefreshToken { get; set; }

	public required string TenantDomainName { get; set; }
}
