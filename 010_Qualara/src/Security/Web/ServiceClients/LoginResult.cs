namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.System;
using System;

/// <summary>
/// Read ResultCode first; the token and user fields depend on it.
/// </summary>
public class LoginResult
{
	/// <summary>
	/// Resulting from the access token's Expires claim.
	/// </summary>
	public DateTimeOffset? ExpiresIn { get; set; }

	/// <summary>
	/// Only specified when an invalid or blocked password was supplied.
	/// </summary>
	public int LoginAttemptDelayInSeconds { get; set; }

	/// <summary>
	/// Only contains a value when we actually issue a refresh token.
	/// </summary>
	public TokenInfo RefreshTokenInfo { get; set; }

	/// <summary>
	/// Decides which of the other fields carry a value.
	/// </summary>
	public LoginResultCode ResultCode { get; set; }

	/// <summary>
	/// When logged-in successfully: The generated access token that must be validated in each request.
	/// </summary>
	public string Token { get; set; }

	/// <summary>
	/// May always be set.
	/// </summary>
	public string TokenId { get; set; }

	/// <summary>
	/// May always be set.
	/// </summary>
	public string TokenIdHash { get; set; }

	/// <summary>
	/// Only specified when the login was successful.
	/// </summary>
	public UserInfo UserInfo { get; set; }
}
