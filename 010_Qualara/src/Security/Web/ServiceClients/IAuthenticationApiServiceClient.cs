using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for authentication.
/// </summary>
public interface IAuthenticationApiServiceClient
{
    /// <summary>
    /// Generates the user tokens.
    /// </summary>
    [MustUseReturnValue]
    Response<UserTokens> GenerateUserTokens(GenerateUserTokensCommand command);

    /// <summary>
    /// Logins as a predefined user.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> LoginAsPredefinedUser(LoginAsPredefinedUserCommand command);

    /// <summary>
    /// Login operation.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> Login(LoginCommand command);

    /// <summary>
    /// Logins the into template.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> LoginIntoTemplate(LoginIntoTemplateCommand command);

    /// <summary>
    /// Switches user to login as on behalf of another user.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> LoginOnBehalf(LoginOnBehalfCommand command);

    /// <summary>
    /// Logins to organizational unit if authenticated and user has access to organizational units.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> LoginToOrganizationalUnit(LoginToOrganizationalUnitCommand command);

    /// <summary>
    /// Logins with qualara access token if valid.
    /// </summary>
    [MustUseReturnValue]
    Response<QualaraTokenLoginResult> LoginWithQualaraToken(LoginWithQualaraTokenCommand command);

    /// <summary>
    /// Logins using a valid refresh token.
    /// </summary>
    [MustUseReturnValue]
    Response<RefreshTokenLoginResult> LoginWithRefreshToken(LoginWithRefreshTokenCommand command);

    /// <summary>
    /// Login operation with Seldatix user credentials.
    /// </summary>
    [MustUseReturnValue]
    Response<SeldatixLoginResult> LoginWithSeldatixCredentials(LoginWithSeldatixCredentialsCommand command);

    /// <summary>
    /// Logout operation.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> Logout(LogoutCommand command);

    /// <summary>
    /// Logouts the of template.
    /// </summary>
    [MustUseReturnValue]
    Response<LogOutOfTemplateResult> LogOutOfTemplate(LogOutOfTemplateCommand command);

    /// <summary>
    /// Logout any session of <paramref name="command"/> <see cref="LogoutUserCommand.UserId" />.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> LogoutUser(LogoutUserCommand command);

    /// <summary>
    /// Switch user logged on behalf of another user to existing user on behalf.
    /// </summary>
    [MustUseReturnValue]
    Response<LoginResult> SwitchUserOnBehalf(SwitchUserOnBehalf command);
}
