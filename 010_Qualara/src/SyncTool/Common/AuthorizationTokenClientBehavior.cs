/*
 * Adds the current token from TokenContext as the Authorization header, but leaves the headers
 * unchanged when the token is blank or an Authorization header is already set.
 */
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.WebClient.Http;

namespace SyncTool.Common;

internal class AuthorizationTokenClientBehavior : IHttpClientBehavior
{
    public void Apply<TRequest>(TRequest request, IHttpHeaderContainer headers) where TRequest : Qualara.Core.Contract.Api.Requests.IRequest
    {
        var token = TokenContext.Current.GetCurrentToken();

        if (string.IsNullOrWhiteSpace(token) || headers.Contains("Authorization"))
        {
            return;
        }

        headers.Add("Authorization", token);
    }
}
