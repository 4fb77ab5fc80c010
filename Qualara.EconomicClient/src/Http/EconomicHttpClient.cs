/*
 * Wraps an HTTP facade to call a REST API that takes an app secret token and an agreement grant
 * token as headers, and adds JSON bodies, query parameters and paging on top of it.
 * ComposeHttpRequest builds every request: it picks the override or configured base URL and
 * attaches both tokens. ExecuteRequestAsync sends the request, times it under a short correlation
 * tag, and either returns the body or throws an EconomicHttpClientException built by
 * CreateFailedResult. The collection helpers turn paging, cursor or criteria models into query
 * parameters and all pass through GetAsync, while GetByPagesAsync and GetItemsByCursorAsync loop
 * over pages. File uploads and downloads build their own requests and report failure through a
 * result or through the response's status check.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.Core.Logging.Performance;
using Qualara.EconomicClient.Models;
using Qualara.EconomicClient.Models.QueryFilters;
using Qualara.EconomicClient.Settings;
using Flurl;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.EconomicClient.Http
{
    public class EconomicHttpClient
    {
        /// <summary>
        /// Header names for the two credentials: the app secret comes from the shared settings, and
        /// the agreement grant token comes from each client instance.
        /// </summary>
        private static readonly string _headerKeyAppSecretToken = "X-AppSecretToken";
        private static readonly string _headerKeyAgreementGrantToken = "X-AgreementGrantToken";

        /// <summary>
        /// Query parameter names used by the page-based listing (skippages, pagesize) and the
        /// cursor-based listing.
        /// </summary>
        private static readonly string _paramSkipPages  = "skippages";
        private static readonly string _paramPageSize   = "pagesize";
        private static readonly string _paramCursor   = "cursor";

        /// <summary>
        /// DefaultPageSize is the page size GetByPagesAsync uses when no custom size is given;
        /// QueryPageSize is the chunk size passed to Split in GetByCollectionCriteriaAsync.
        /// </summary>
        private const int DefaultPageSize = 20;
        private const int QueryPageSize = 20;

        /// <summary>
        /// Fixed for each instance, so one client always sends one agreement's token; the factory
        /// creates a client per token.
        /// </summary>
        private readonly string                      _agreementGrantToken;
        private readonly EconomicHttpClientSettings  _settings;
        private readonly IHttpClientFacade           _httpClientFacade;
        private readonly ILog<EconomicHttpClient>    _log;

        public EconomicHttpClient(EconomicHttpClientSettings settings, IHttpClientFacade httpClientFacade, ILog<EconomicHttpClient> log, string agreementGrantToken)
        {
            _settings               = settings;
            _httpClientFacade       = httpClientFacade;
            _log                    = log;
            _agreementGrantToken    = agreementGrantToken;
        }

        /// <summary>
        /// Writes into the settings object itself, which the factory hands to every client it
        /// creates, so the override applies to all of them; ComposeHttpRequest prefers it over
        /// BaseUrl whenever it is not null.
        /// </summary>
        public void SetOverrideBaseUrl(string baseUrl) => _settings.OverrideBaseUrl = baseUrl;

        /// <summary>
        /// Encodes the input's UTF-8 bytes as Base64; for example "ab" becomes "YWI=".
        /// </summary>
        public string ToBase64(string input) => Convert.ToBase64String(Encoding.UTF8.GetBytes(input));

        /// <summary>
        /// Sends a POST with the request serialized as JSON; the response body is ignored, but a
        /// non-success status still throws from ExecuteRequestAsync.
        /// </summary>
        public async Task PostAsync<TRequest>(string url, TRequest request)
        {
            var body = EconomicJsonSerializer.SerializeToJson(request);
            await ExecuteRequestAsync(HttpMethod.Post, url, body, null);
        }

        /// <summary>
        /// Passes a null request, whose serialized form is never sent because ExecuteRequestAsync
        /// attaches a body only for POST and PUT.
        /// </summary>
        public Task<TResponse> GetAsync<TResponse>(string url, IList<QueryParameter> queryParameters = null) => this.ExecuteRequest<object, TResponse>(HttpMethod.Get, url, null, queryParameters);

        /// <summary>
        /// Builds skippages and pagesize from the paging model in invariant culture, so numbers are
        /// sent without culture-specific digits or separators, then adds the criteria's single
        /// parameter; a null paging model sends no paging parameters.
        /// </summary>
        public Task<EconomicCollectionResponse<TResponse>> GetCollectionAsync<TResponse>(string sourceUrl, EconomicHttpPagingModel pagingModel, QueryStringCriteria criteria = null)
        {
            var queryParameters = new List<QueryParameter>();

            if (pagingModel != null)
            {
                queryParameters.AddRange(new[]
                {
                    new QueryParameter(_paramSkipPages, pagingModel.SkipPages.ToString(CultureInfo.InvariantCulture)),
                    new QueryParameter(_paramPageSize, pagingModel.PageSize.ToString(CultureInfo.InvariantCulture)),
                });
            }

            if (criteria != null)
            {
                queryParameters.Add(criteria.CreateQueryParameter());
            }

            return GetAsync<EconomicCollectionResponse<TResponse>>(sourceUrl, queryParameters);
        }

        /// <summary>
        /// Adds a cursor parameter only when the model holds a cursor value, so a null model and a
        /// null cursor both send the request without a cursor.
        /// </summary>
        public Task<EconomicItemsResponse<TResponse>> GetItemsAsync<TResponse>(string sourceUrl, EconomicHttpCursorModel cursorModel, QueryStringCriteria criteria = null)
        {
            var queryParameters = new List<QueryParameter>();

            if (cursorModel != null)
            {
                if (cursorModel.Cursor.HasValue)
                {
                    queryParameters.Add(new QueryParameter(_paramCursor, cursorModel.Cursor.Value.ToString()));
                }
            }

            if (criteria != null)
            {
                queryParameters.Add(criteria.CreateQueryParameter());
            }

            return GetAsync<EconomicItemsResponse<TResponse>>(sourceUrl, queryParameters);
        }

        /// <summary>
        /// Builds the same query as GetItemsAsync, but deserializes the response as a bare list
        /// rather than an items wrapper.
        /// </summary>
        public Task<IList<TResponse>> GetIListAsync<TResponse>(string sourceUrl, EconomicHttpCursorModel cursorModel = null, QueryStringCriteria criteria = null)
        {
            var queryParameters = new List<QueryParameter>();

            if (cursorModel != null)
            {
                if (cursorModel.Cursor.HasValue)
                {
                    queryParameters.Add(new QueryParameter(_paramCursor, cursorModel.Cursor.Value.ToString()));
                }
            }

            if (criteria != null)
            {
                queryParameters.Add(criteria.CreateQueryParameter());
            }

            return GetAsync<IList<TResponse>>(sourceUrl, queryParameters);
        }

        /// <summary>
        /// Serializes the request, sends it and deserializes the JSON response into TResponse;
        /// failures surface as exceptions from ExecuteRequestAsync.
        /// </summary>
        private async Task<TResponse> ExecuteRequest<TRequest, TResponse>(HttpMethod method, string url, TRequest request, IList<QueryParameter> queryParameters = null)
        {
            var body = EconomicJsonSerializer.SerializeToJson(request);

            var respJson = await ExecuteRequestAsync(method, url, body, queryParameters);

            return EconomicJsonSerializer.DeserializeJson<TResponse>(respJson);
        }

        private async Task<string> ExecuteRequestAsync(HttpMethod method, string relativeUrl, string body, IList<QueryParameter> queryParameters)
        {
            using var request = ComposeHttpRequest(method, relativeUrl, queryParameters);

            // Content is attached only for POST and PUT with a non-blank body; other methods send
            // no body even when one is given.
            if (method == HttpMethod.Post || method == HttpMethod.Put)
            {
                if (!string.IsNullOrWhiteSpace(body))
                {
                    request.Content = new StringContent(body, Encoding.UTF8, HttpConstants.AcceptApplicationJson);
                }
            }

            var uri = request.RequestUri.AbsoluteUri;

            // The first four hex characters of a new GUID tag the timing log entry, so concurrent
            // requests to the same URL can be told apart.
            var requestCorrelationId = Guid.NewGuid().ToString("N").Substring(0, 4);

            // The returned disposable is released when the method exits, after the response has
            // been read or the exception thrown.
            using var _ = _log.LogElapsedTimeWithoutStart($"EconomicHttpClient <{requestCorrelationId}> {method.Method} {uri}");

            using var response = await _httpClientFacade.SendAsync(request);
            // The body is read before the status check so that a failed response's text can be
            // turned into error details.
            var responseBody = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return responseBody;
            }

            var statusCode = response.StatusCode;

            _log.Warn($"Unexpected status code received in response to Economic request: {statusCode}. Request url: {uri}");
            
            // The Failed result carries the raw body, any parsed error info and the status code to
            // callers through the exception.
            throw new EconomicHttpClientException(CreateFailedResult(responseBody, statusCode));
        }

        private HttpRequestMessage ComposeHttpRequest(HttpMethod method, string relativeUrl, IList<QueryParameter> queryParameters = null)
        {
            // A non-null OverrideBaseUrl replaces BaseUrl, and Flurl appends the relative URL as a
            // path segment.
            var uri = (_settings.OverrideBaseUrl ?? _settings.BaseUrl).AppendPathSegment(relativeUrl);

            if (queryParameters != null)
            {
                foreach (var param in queryParameters)
                {
                    // The true flag tells Flurl the value is already encoded, so it is not encoded
                    // again.
                    uri.SetQueryParam(param.Name, param.Value, true);
                }
            }

            var uriToSend = uri.ToUri();

            var httpRequest = new HttpRequestMessage
            {
                RequestUri      = uriToSend,
                Method          = method,
            };

            var headers = httpRequest.Headers;

            // Every request built here carries the JSON Accept header and both credential tokens,
            // including uploads and file downloads.
            headers.Add(HttpConstants.Headers.Accept, HttpConstants.AcceptApplicationJson);
            headers.Add(_headerKeyAppSecretToken, _settings.AppSecretToken);
            headers.Add(_headerKeyAgreementGrantToken, _agreementGrantToken);

            return httpRequest;
        }

        /// <summary>
        /// Unlike ExecuteRequestAsync, this method reports a non-success status as a Failed result
        /// instead of throwing, and logs it as an error rather than a warning.
        /// </summary>
        public async Task<EconomicHttpResult> ExecuteFileUploadRequestAsync(HttpMethod method, string relativeUrl,
            EconomicFileUploadModel uploadModel)
        {
            using var request = ComposeHttpRequest(method, relativeUrl);

            var uri = request.RequestUri.AbsoluteUri;

            var requestCorrelationId = Guid.NewGuid().ToString("N").Substring(0, 4);

            using var _ = _log.LogElapsedTime($"EconomicHttpClient <{requestCorrelationId}> {method.Method} {uri}");

            // The multipart boundary reuses the correlation tag. Disposing this content at the end
            // also disposes the StreamContent, and with it the caller's FileContent stream.
            using var content = new MultipartFormDataContent("Upload-" + requestCorrelationId);
            var fileName = uploadModel.FileName;
            // The file name serves as both the form field name and the part's file name.
            content.Add(new StreamContent(uploadModel.FileContent), fileName, fileName);

            request.Content = content;

            using var response = await _httpClientFacade.SendAsync(request);
            var responseBody = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return new EconomicHttpResult.Success();
            }

            var statusCode = response.StatusCode;

            _log.Error($"Unexpected status code received in response to Economic request: {statusCode}. Request url: {uri}");

            return CreateFailedResult(responseBody, statusCode);
        }

        /// <summary>
        /// An empty or whitespace body, or one that is not a JSON object (an HTML or text error page),
        /// yields a Failed result with no error info and no inner errors.
        /// </summary>
        private EconomicHttpResult.Failed CreateFailedResult(string serializedErrorMessage, HttpStatusCode statusCode)
        {
            EconomicErrorInfo errorInfo      = null;
            string            innerErrorsJson    = null;

            if (!string.IsNullOrWhiteSpace(serializedErrorMessage))
            {
                try
                {
                    // The body is deserialized into EconomicErrorInfo and also parsed separately
                    // as a JObject, so that the errors property can be re-serialized on its own as
                    // the inner-errors text; when there is no errors property, the inner errors
                    // stay null.
                    errorInfo = EconomicJsonSerializer.DeserializeJson<EconomicErrorInfo>(serializedErrorMessage);

                    JToken errors = JObject.Parse(serializedErrorMessage)["errors"];

                    if (errors != null)
                    {
                        innerErrorsJson = EconomicJsonSerializer.SerializeToJson(errors);
                    }
                }
                catch (JsonException)
                {
                    // The raw body stays the error message.
                }
            }

            return new EconomicHttpResult.Failed(serializedErrorMessage, errorInfo, innerErrorsJson, statusCode);
        }

        /// <summary>
        /// Fetches the first page, uses the reported total to work out how many more pages remain,
        /// then requests each of them with increasing skippages and concatenates all items in
        /// order. For example, with page size 20 and 45 results, 25 remain and Ceiling(25 / 20)
        /// gives 2, so pages with skippages 1 and 2 follow; with 20 or fewer results only the first
        /// request is made.
        /// </summary>
        public async Task<IList<TResponse>> GetByPagesAsync<TResponse>(string url, QueryStringCriteria criteria = null, int? customPageSize = null)
        {
            int pageSize = customPageSize ?? DefaultPageSize;

            var page     = new EconomicHttpPagingModel(0, pageSize);
            var result   = new List<TResponse>();

            var collectionResponse = await GetCollectionAsync<TResponse>(url, page, criteria);

            if (collectionResponse.Collection != null)
            {
                result.AddRange(collectionResponse.Collection);
            }

            var remainingResults = collectionResponse.Pagination.Results - pageSize;

            if (remainingResults > 0)
            {
                // Decimal division keeps the fraction, so Ceiling rounds a partial last page up
                // rather than dropping it.
                int pageCount = (int) Math.Ceiling(remainingResults / (decimal) pageSize);

                for (var index = 0; index < pageCount; index++)
                {
                    collectionResponse = await GetCollectionAsync<TResponse>(url, new EconomicHttpPagingModel(index + 1, pageSize), criteria);

                    if (collectionResponse.Collection != null)
                    {
                        result.AddRange(collectionResponse.Collection);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows cursors starting from the first set of items, appends each response's items to
        /// one result, and stops once a response's cursor is 0; a null response is treated as an
        /// empty one.
        /// </summary>
        public async Task<EconomicItemsResponse<TResponse>> GetItemsByCursorAsync<TResponse>(string url, QueryStringCriteria criteria = null, int? cursor = null)
        {
            // Here default is a null cursor, so the first request carries no cursor parameter.
            var cursorModel     = new EconomicHttpCursorModel(default);

            var result          = new EconomicItemsResponse<TResponse>();

            EconomicItemsResponse<TResponse> itemsResponse;

            do
            {
                itemsResponse = await GetItemsAsync<TResponse>(url, cursorModel, criteria) ?? new EconomicItemsResponse<TResponse>();

                if (itemsResponse.Items.Any())
                {
                    result.Items.AddRange(itemsResponse.Items);
                }

                cursorModel.Cursor = itemsResponse.Cursor;

            } while (cursorModel.Cursor != default(int));

            return result;
        }

        /// <summary>
        /// Makes a single request without a cursor and returns only that response's items,
        /// following no further cursors.
        /// </summary>
        public async Task<IList<TResponse>> GetItemsAsync<TResponse>(string url, QueryStringCriteria criteria = null)
        {
            var result = new List<TResponse>();

            var itemsResponse = await GetItemsAsync<TResponse>(url, cursorModel: null, criteria);

            if (itemsResponse.Items != null)
            {
                result.AddRange(itemsResponse.Items);
            }

            return result;
        }

        /// <summary>
        /// Downloaded file bytes, paired with the media type from the response's Content-Type
        /// header.
        /// </summary>
        public record StreamResult(byte[] Bytes, string MimeType);

        /// <summary>
        /// Returns null for a 404; any other non-success status throws HttpRequestException from
        /// EnsureSuccessStatusCode.
        /// </summary>
        public async Task<StreamResult> GetFileStream(string relativeUrl)
        {
            using var request = ComposeHttpRequest(HttpMethod.Get, relativeUrl);

            using var response = await _httpClientFacade.SendAsync(request);

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return default;
            }

            response.EnsureSuccessStatusCode();

            var resultBytes = await response.Content.ReadAsByteArrayAsync();
            var mimeType    = response.Content.Headers.ContentType.MediaType;

            return new StreamResult(resultBytes, mimeType);
        }

        /// <summary>
        /// Splits the criteria items using QueryPageSize, builds one criteria per chunk through
        /// criteriaCreator, and gathers every page for each chunk via GetByPagesAsync, so the
        /// results keep chunk order.
        /// </summary>
        public async Task<IList<TEntity>> GetByCollectionCriteriaAsync<TCriteriaItem, TEntity>(string url, IList<TCriteriaItem> criteriaItems,
            Func<IList<TCriteriaItem>, QueryStringCriteria> criteriaCreator)
        {
            var entities = new List<TEntity>();

            var chunks = criteriaItems.Split(QueryPageSize);

            foreach (var chunk in chunks)
            {
                var criteria = criteriaCreator(chunk);

                entities.AddRange(await GetByPagesAsync<TEntity>(url, criteria));
            }

            return entities.ToList();
        }
    }

    /// <summary>
    /// Thrown by ExecuteRequestAsync on a non-success status; the exception message is the raw
    /// response body.
    /// </summary>
    public class EconomicHttpClientException : Exception
    {
        public EconomicHttpClientException(EconomicHttpResult.Failed httpResult) : base(httpResult.SerializedErrorMessage)
        {
            HttpResult = httpResult;
        }

        public EconomicErrorInfo ErrorInfo => this.HttpResult.ErrorInfo;

        public string SerializedErrorMessage => HttpResult.SerializedErrorMessage;

        private EconomicHttpResult.Failed HttpResult { get; }

        /// <summary>
        /// Without parsed error info, the raw body is returned; otherwise the result is the error
        /// info's own text, followed on a new line by the inner errors JSON when there is any.
        /// </summary>
        public string GetDisplayText()
        {
            (string serializedErrorMessage, EconomicErrorInfo errorInfo, string innerErrors, _) = HttpResult;

            if (errorInfo == null)
            {
                return serializedErrorMessage;
            }

            var messages = new List<string> { errorInfo.GetDisplayText() };

            if (!string.IsNullOrWhiteSpace(innerErrors))
            {
                messages.Add("Inner Errors:" + innerErrors);
            }

            return string.Join(Environment.NewLine, messages);
        }
    }
}
