/*
 * Copies the ambient token from TokenContext into the Authorization header unchanged, with no
 * scheme added, unless the token is blank or an Authorization header is already set.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.WebClient.Http;

namespace Qualara.Core.Contract.WebClient.HttpClientBehaviors;

internal class AuthorizationTokenClientBehavior : IHttpClientBehavior
{
    public void Apply<TRequest>(TRequest request, IHttpHeaderContainer headers) where TRequest : IRequest
    {
        var token = TokenContext.Current.GetCurrentToken();
        if (!string.IsNullOrWhiteSpace(token) && !headers.Contains("Authorization"))
        {
            headers.Add("Authorization", token);
        }
    }
}
