using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for authentication.
/// </summary>
public interface IAuthenticationApiServiceAsyncClient : IAuthenticationApiServiceClient
{
    /// <inheritdoc cref="IAuthenticationApiServiceClient.GenerateUserTokens"/>
    [MustUseReturnValue]
    Task<Response<UserTokens>> GenerateUserTokensAsync(GenerateUserTokensCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginAsPredefinedUser"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> LoginAsPredefinedUserAsync(LoginAsPredefinedUserCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.Login"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> LoginAsync(LoginCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginIntoTemplate"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> LoginIntoTemplateAsync(LoginIntoTemplateCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginOnBehalf"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> LoginOnBehalfAsync(LoginOnBehalfCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginToOrganizationalUnit"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> LoginToOrganizationalUnitAsync(LoginToOrganizationalUnitCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginWithQualaraToken"/>
    [MustUseReturnValue]
    Task<Response<QualaraTokenLoginResult>> LoginWithQualaraTokenAsync(LoginWithQualaraTokenCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginWithRefreshToken"/>
    [MustUseReturnValue]
    Task<Response<RefreshTokenLoginResult>> LoginWithRefreshTokenAsync(LoginWithRefreshTokenCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LoginWithSeldatixCredentials"/>
    [MustUseReturnValue]
    Task<Response<SeldatixLoginResult>> LoginWithSeldatixCredentialsAsync(LoginWithSeldatixCredentialsCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.Logout"/>
    [MustUseReturnValue]
    Task<Response<Unit>> LogoutAsync(LogoutCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LogOutOfTemplate"/>
    [MustUseReturnValue]
    Task<Response<LogOutOfTemplateResult>> LogOutOfTemplateAsync(LogOutOfTemplateCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.LogoutUser"/>
    [MustUseReturnValue]
    Task<Response<Unit>> LogoutUserAsync(LogoutUserCommand command);

    /// <inheritdoc cref="IAuthenticationApiServiceClient.SwitchUserOnBehalf"/>
    [MustUseReturnValue]
    Task<Response<LoginResult>> SwitchUserOnBehalfAsync(SwitchUserOnBehalf command);
}
