/*
 * Sets Accept-Language to the two-letter code of the current UI culture, such as en or da, unless
 * the request already has that header.
 */
using System.Globalization;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient.Http;

namespace Qualara.Core.Contract.WebClient.HttpClientBehaviors;

internal class CultureInfoClientBehavior : IHttpClientBehavior
{
    public void Apply<TRequest>(TRequest request, IHttpHeaderContainer headers) where TRequest : IRequest
    {
        if (!headers.Contains("Accept-Language"))
        {
            headers.Add("Accept-Language", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }
    }
}
