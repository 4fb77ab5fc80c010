/*
 * Calls the E-Bike-Connect API over HTTP using an OAuth2 access token that is cached between
 * calls. Each SendHttpRequestAsync call first goes through AuthenticateIfNeededAsync, which reuses
 * _tokenContainer until the container reports it has expired. At that point it gets a new token
 * with the refresh-token grant. The reply body is then sorted into empty, non-JSON or JSON and
 * turned into an EBikeConnectResponse. GetByPagesAsync repeats SendHttpRequestAsync with rising
 * page numbers and gathers the entries of every page into one list.
 */
using System.Net;
using System.Net.Http.Headers;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.Core.DateAndTime;
using Qualara.Core.Logging.Performance;
using Qualara.EBikeConnectClient.Http.Models;
using Flurl;

namespace Qualara.EBikeConnectClient.Http;

public class EBikeConnectHttpClient
{
    private readonly IHttpClientFacade _httpClientFacade;
    private readonly ITimeService _timeService;
    private readonly IEBikeConnectionInfo _eBikeConnectionInfo;
    private readonly ILog<EBikeConnectHttpClient> _log;
    /// <summary>
    /// Default timeout per request, 100000 ms or 100 seconds. SendHttpRequestAsync can replace it
    /// through timeoutInMs.
    /// </summary>
    private const int RequestTimeoutInMs = 100000;
    /// <summary>
    /// Margin taken off the token lifetime, so the cached token counts as expired 2 seconds before
    /// the server's stated lifetime ends.
    /// </summary>
    private const int BackoffSeconds = 2;
    /// <summary>
    /// Cached token shared by all calls on this instance. It is null before the first call and
    /// after it has been found expired.
    /// </summary>
    private EBikeConnectTokenContainer? _tokenContainer;

    public EBikeConnectHttpClient(
        IHttpClientFacade httpClientFacade,
        ITimeService timeService,
        IEBikeConnectionInfo eBikeConnectionInfo,
        ILog<EBikeConnectHttpClient> log)
    {
        _httpClientFacade = httpClientFacade;
        _timeService = timeService;
        _eBikeConnectionInfo = eBikeConnectionInfo;
        _log = log;
    }

    /// <summary>
    /// Returns a bearer token and renews it on demand. An expired container is dropped first, so
    /// the null check below then fetches a new one. Without that reset, the expired token would
    /// keep being returned.
    /// </summary>
    private async Task<string> AuthenticateIfNeededAsync()
    {
        if (_tokenContainer != null && _tokenContainer.IsExpired(_timeService.GetNow()))
        {
            _tokenContainer = null;
        }
        if (_tokenContainer == null)
        {
            _tokenContainer = await AuthenticateUsingRefreshTokenAsync();
        }
        return _tokenContainer.Token;
    }

    /// <summary>
    /// Trades the configured refresh token for an access token at Oauth2Endpoint/ApiVersion/token.
    /// A 200 reply yields a container. Any other status throws EBikeConnectException: with the
    /// server's error code and description when the body looks like JSON, otherwise with the raw
    /// body.
    /// </summary>
    private async Task<EBikeConnectTokenContainer> AuthenticateUsingRefreshTokenAsync()
    {
        // Read before the request is sent, so expiry is counted from the start of the call and
        // time spent on the network only shortens the token's lifetime.
        var startedAt = _timeService.GetNow();
        using var l = _log.LogElapsedTimeWithoutStart("E-Bike-Connect authentication call");
        var fullEndpointUrl = new Url(_eBikeConnectionInfo.Oauth2Endpoint)
            .AppendPathSegment(_eBikeConnectionInfo.ApiVersion)
            .AppendPathSegment("token");
        // These pairs travel as the form-encoded request body, not as HTTP headers. Credentials
        // that are missing are sent as empty strings.
        var headerParams = new List<KeyValuePair<string, string>>
        {
            new(EBikeConnectHttpConstants.Headers.GrantType, EBikeConnectHttpConstants.Headers.RefreshToken),
            new(EBikeConnectHttpConstants.Headers.RefreshToken, _eBikeConnectionInfo.RefreshToken ?? string.Empty),
            new(EBikeConnectHttpConstants.Headers.ClientId, _eBikeConnectionInfo.ClientId ?? string.Empty),
            new(EBikeConnectHttpConstants.Headers.ClientSecret, _eBikeConnectionInfo.ClientSecret ?? string.Empty)
        };
        using var request = new HttpRequestMessage();
        request.RequestUri = fullEndpointUrl.ToUri();
        request.Method = HttpMethod.Post;
        request.Content = new FormUrlEncodedContent(headerParams);
        var httpClient = _httpClientFacade.GetHttpClient();
        // Cancels the send after RequestTimeoutInMs. Unlike API calls, the token request takes no
        // timeout from the caller.
        using var tokenSource = new CancellationTokenSource(RequestTimeoutInMs);
        using var httpResponseMessage = await httpClient.SendAsync(request, tokenSource.Token);
        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();
        var statusCode = httpResponseMessage.StatusCode;
        if (statusCode == HttpStatusCode.OK)
        {
            var accessToken = EBikeConnectJsonSerializer.Deserialize<EBikeConnectToken>(responseContent);
            // Example: a call started at t with ExpiresIn 3600 gets an expiry of t + 3598 seconds.
            var tokenExpirationTime = startedAt.AddSeconds(accessToken.ExpiresIn).AddSeconds(-BackoffSeconds);
            return new EBikeConnectTokenContainer(accessToken, tokenExpirationTime);
        }
        // Error bodies that are not JSON, such as plain text or an HTML page, cannot be parsed
        // into the error model and are reported as they are.
        if (!IsJsonString(responseContent))
        {
            throw new EBikeConnectException(statusCode, responseContent);
        }
        var error = EBikeConnectJsonSerializer.Deserialize<EBikeConnectAccessTokenError>(responseContent);
        throw new EBikeConnectException(statusCode, $"{error.ActualErrorCode}: {error.ActualErrorDescription}");
    }

    /// <summary>
    /// Sends one API call named by methodName, with requestContent as the JSON body and optional
    /// paging, after making sure a token exists. The status code is not checked here. Any JSON
    /// body, whatever its status, is deserialized and passed with the status to
    /// EBikeConnectResponse.Create. Empty or non-JSON bodies become error responses.
    /// </summary>
    public async Task<EBikeConnectResponse<TContent>> SendHttpRequestAsync<TRequestContent, TContent>(string methodName, TRequestContent requestContent, EBikeConnectPagingModel? pagingModel = null, int? timeoutInMs = null)
    {
        using var l = _log.LogElapsedTimeWithoutStart($"E-Bike-Connect API call: {methodName}");
        var authorizationToken = await AuthenticateIfNeededAsync();
        var requestBuilder = new EBikeConnectRequestBuilder(methodName)
             .WithJsonBody(requestContent);

        if (pagingModel is not null)
        {
            requestBuilder = requestBuilder.WithPagingModel(pagingModel);
        }

        using var request = requestBuilder
            .Build(_eBikeConnectionInfo, authorizationToken);
        var httpClient = _httpClientFacade.GetHttpClient();
        // A timeout from the caller replaces the 100-second default. For example, timeoutInMs 5000
        // cancels the send after 5 seconds.
        using var tokenSource = new CancellationTokenSource(timeoutInMs ?? RequestTimeoutInMs);
        using var httpResponseMessage = await httpClient.SendAsync(request, tokenSource.Token);
        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();
        var statusCode = httpResponseMessage.StatusCode;
        // Checked before IsJsonString so that an empty body gets a fixed message rather than an
        // empty one.
        if (string.IsNullOrWhiteSpace(responseContent))
        {
            return EBikeConnectResponse<TContent>.CreateError(statusCode, "Empty response content");
        }
        if (!IsJsonString(responseContent))
        {
            return EBikeConnectResponse<TContent>.CreateError(statusCode, responseContent);
        }
        var responseModel = EBikeConnectJsonSerializer.Deserialize<EBikeConnectHttpResponseModel<TContent>>(responseContent);
        return EBikeConnectResponse<TContent>.Create(statusCode, responseModel);
    }

    /// <summary>
    /// Tests only the shape: the text must start with '{' and end with '}', and the body is not
    /// parsed. For example "{}" passes, while "[1]", " {}" with a leading space, and an HTML page
    /// do not.
    /// </summary>
    public static bool IsJsonString(string value) => !string.IsNullOrWhiteSpace(value)
        && value.StartsWith("{") && value.EndsWith("}");

    /// <summary>
    /// Fetches pages 0, 1, 2 and so on, 100 entries each, until the server reports HasMore false or
    /// maxPages pages have been read. It returns all entries in page order. The maxPages check runs
    /// after a fetch, so at least one page is always fetched, even for maxPages 0. Example:
    /// maxPages 3 fetches pages 0 to 2 and stops after the third, even if HasMore is still true.
    /// </summary>
    public async Task<IReadOnlyList<TEntry>> GetByPagesAsync<TRequestContent, TPageResult, TEntry>(string methodName, TRequestContent request, int? maxPages = null)
        where TPageResult: EBikeConnectPageResult<TEntry>
    {
        using var l = _log.LogElapsedTime($"Get E-Bike-Connect entries list by pages: {methodName}");
        var pageNumber = 0;
        IList<TEntry> result = [];
        bool hasMore;
        do
        {
            var pageResultResponse = SendHttpRequestAsync<TRequestContent, TPageResult>(
                methodName,
                request,
                new EBikeConnectPagingModel(pageNumber, 100));
            // The pending response is handed to UnwrapValueAsync, whose result is the page.
            // Entries are read through the abstract Entries property, so any page type works here.
            var pageResult = await pageResultResponse.UnwrapValueAsync();
            result.AddRange(pageResult.Entries);
            // Logs a page count that starts at one: page index 0 is logged as Page 1.
            _log.Info($"{methodName}: Page {pageNumber + 1} fetched");
            hasMore = pageResult.Pagination.HasMore;
            pageNumber++;
            if (maxPages.HasValue && pageNumber >= maxPages.Value)
            {
                _log.Info($"Max pages({maxPages}) fetched. Stopping");
                break;
            }
        } while (hasMore);
        return result.AsReadOnly();
    }
}
