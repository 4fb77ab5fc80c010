namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Page request for refresh tokens; without UserId the page is not limited to one user.
/// </summary>
public class GetRefreshTokensPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	/// <summary>
	/// Expected to be set from the application layer.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }    = null;

	public required int Offset { get; set; }

	public Optional<int> UserId { get; set; }
}
