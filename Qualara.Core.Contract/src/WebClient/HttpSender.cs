/*
 * Sends requests to a remote API over HTTP and turns the replies into typed responses, file
 * streams or HTML pages. Each public call maps module, service and method to a URL path through
 * ApiUrlMap and resolves it against a base address. It then adds the configured headers and runs
 * every behavior, sends the request, and passes the reply to a shared deserializer. Async calls
 * use HttpRequestMessage through the client facade, and sync calls use HttpWebRequest. One
 * stopwatch set per call times serialization, the network call and deserialization, and the totals
 * are logged once JSON has been parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Text;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Html;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient.ContentSerializers;
using Qualara.Core.Contract.WebClient.Http;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.WebClient
{
    public class HttpSender : IHttpSender
    {
        private readonly IHttpContentSerializerResolver _contentSerializerResolver;
        private readonly IKeyValueConfiguration _keyValueConfiguration;
        /// <summary>
        /// Run in array order after the configured headers have been added, so a behavior can see
        /// and build on those headers.
        /// </summary>
        private readonly IHttpClientBehavior[] _httpClientBehaviors;
        private readonly IHttpClientFacade _httpClientFacade;
        private readonly IJsonService _jsonService;
        protected readonly ILog<HttpSender> _log;
        private readonly IHttpClientConfiguration _httpClientConfiguration;

        public HttpSender(IJsonService jsonService, IHttpContentSerializerResolver contentSerializerResolver, ILog<HttpSender> log,
            IHttpClientFacade httpClientFacade, IHttpClientConfiguration httpClientConfiguration, IKeyValueConfiguration keyValueConfiguration,
            IHttpClientBehavior[] httpClientBehaviors)
        {
            this._jsonService = jsonService;
            this._contentSerializerResolver = contentSerializerResolver;
            this._keyValueConfiguration = keyValueConfiguration;
            this._log = log;
            this._httpClientFacade = httpClientFacade;
            this._httpClientBehaviors = httpClientBehaviors;
            this._httpClientConfiguration = httpClientConfiguration;
        }

        /// <summary>
        /// Must be set before any call: GetRequestUrl reads BaseAddress and ApplyHeaders enumerates
        /// Headers on every request.
        /// </summary>
        public WebClientConfiguration Configuration { get; set; }

        /// <summary>
        /// Must also be set before any call, because every public method starts by asking it for
        /// the URL path.
        /// </summary>
        public IApiUrlMap ApiUrlMap { get; set; }

        public virtual async Task<TResponse> PostAsync<TResponse>(IRequest request, string moduleName, string serviceName, string method)
            where TResponse : IResponse
        {
            var stopwatches = HttpSenderStopwatches.Start();
            
            // The stopwatches are started before URL mapping, so the total time also covers
            // mapping and header setup, not only the timed phases.
            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);

            stopwatches.StartSerializationMeasurement();
            // The serializer is chosen by the request's runtime type, not by the declared
            // IRequest, so each concrete request class can have its own content format.
            var content = this._contentSerializerResolver.GetSerializer(request.GetType()).Serialize(request);
            stopwatches.StopSerializationMeasurement();

            using (var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, this.GetRequestUrl(urlPath)) { Content = content })
            {
                this.ApplyHeadersAndBehaviors(request, new HttpRequestMessageHeaderContainer(httpRequestMessage));
                
                stopwatches.StartCallMeasurement();
                // Unlike the GET methods, this goes through the facade with the configured
                // automatic decompression. The response is disposed on exit because its body has
                // already been read into a string.
                using (var response = await this._httpClientFacade.SendAsync(httpRequestMessage, this._httpClientConfiguration.AutomaticDecompression).ConfigureAwait(false))
                {
                    // checkStatusCode is true, so a non-2xx reply with a JSON body is still parsed
                    // first and then raised as CustomHttpException.
                    return await this.DeserializeResponseAsync<TResponse>(response, urlPath, stopwatches, checkStatusCode: true).ConfigureAwait(false);
                }
            }
        }

        public virtual async Task<Response<IStreamWithMetadata>> GetStreamAsync(IRequest request, string moduleName, string serviceName, string method)
        {
            var stopwatches = HttpSenderStopwatches.Start();

            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);
            // The query string is appended after a slash, so a mapped path ending in "method"
            // becomes "method/?name=value…".
            var stringParameters = "/?" + new ParameterEncoder().EncodeUriParameter(request);

            using (var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, this.GetRequestUrl(urlPath) + stringParameters))
            {
                this.ApplyHeadersAndBehaviors(request, new HttpRequestMessageHeaderContainer(httpRequestMessage));
                var httpClient = this._httpClientFacade.GetHttpClient();

                stopwatches.StartCallMeasurement();
                // do not dispose response here, because the content is accessed later
                var response = await httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false);
                // Ownership of the response passes to the returned wrapper on the binary path, and
                // disposing that wrapper releases it.
                return await GetStreamWithMetadataAsync(response, urlPath, stopwatches).ConfigureAwait(false);
            }
        }

        public virtual TResponse Post<TResponse>(IRequest request, string moduleName, string serviceName, string method) where TResponse : IResponse
        {
            var stopwatches = HttpSenderStopwatches.Start();

            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);

            stopwatches.StartSerializationMeasurement();
            // The sync path always serializes with the JSON service and ignores the content
            // serializer resolver that the async POST uses.
            var jsonString = this._jsonService.Serialize(request);
            stopwatches.StopSerializationMeasurement();

            stopwatches.StartCallMeasurement();
            // DoPost hands back the error response instead of throwing when the server replied, so
            // non-2xx bodies still reach DeserializeResponse and its status check.
            using (var response = this.DoPost(request, this.GetRequestUrl(urlPath), jsonString))
            {
                return DeserializeResponse<TResponse>(response, urlPath, stopwatches, checkStatusCode: true);
            }
        }

        /// <summary>
        /// The body is encoded to UTF-8 bytes first, because ContentLength has to be known and set
        /// before the request stream is opened.
        /// </summary>
        private HttpWebResponse DoPost<TRequest>(TRequest request, string requestUri, string jsonString) where TRequest : IRequest
        {
            try
            {
                var data = Encoding.UTF8.GetBytes(jsonString);
                var webReq = this.CreateHttpWebRequest(request, requestUri, webReq =>
                {
                    webReq.Method = "POST";
                    webReq.ContentType = "application/json";
                    webReq.ContentLength = data.Length;
                });

                using (var stream = webReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                return (HttpWebResponse)webReq.GetResponse();
            }
            catch (WebException error)
            {
                // As in DoGet, a WebException that carries a server reply is turned back into a
                // normal return, and only transport failures with no reply propagate.
                if (error.Response != null)
                {
                    return (HttpWebResponse)error.Response;
                }

                throw;
            }
        }

        public virtual Response<IStreamWithMetadata> GetStream(IRequest request, string moduleName, string serviceName, string method)
        {
            var stopwatches = HttpSenderStopwatches.Start();

            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);
            var stringParameters = "/?" + new ParameterEncoder().EncodeUriParameter(request);

            stopwatches.StartCallMeasurement();
            // The response is not disposed here. GetStreamWithMetadata either reads and disposes
            // it on the JSON path or wraps it so the caller can dispose it.
            var httpWebResponse = this.DoGet(request, this.GetRequestUrl(urlPath) + stringParameters);
            
            return GetStreamWithMetadata(httpWebResponse, urlPath, stopwatches);
        }

        private HttpWebResponse DoGet<TRequest>(TRequest request, string requestUri)
            where TRequest : IRequest
        {
            try
            {
                var webReq = this.CreateHttpWebRequest(request, requestUri, webReq => { webReq.Method = "GET"; });

                return (HttpWebResponse)webReq.GetResponse();
            }
            catch (WebException error)
            {
                // Non-success status codes arrive as a WebException carrying the response, so the
                // error body is still returned and handled by the caller. When the failure has no
                // response, it is rethrown.
                if (error.Response != null)
                {
                    return (HttpWebResponse)error.Response;
                }

                throw;
            }
        }

        /// <summary>
        /// The base address is taken from Configuration and falls back to the gateway key in
        /// key-value configuration. If both are blank, the call fails before any request is built.
        /// </summary>
        private string GetRequestUrl(string path)
        {
            var baseAddress = this.Configuration.BaseAddress;
            if (string.IsNullOrWhiteSpace(baseAddress))
            {
                baseAddress = this._keyValueConfiguration.GetStringValueOrDefault(ClientConfigKeys.GatewayConfigKey);
                if (string.IsNullOrWhiteSpace(baseAddress))
                {
                    throw new InvalidOperationException($"Configuration does not contain the [{ClientConfigKeys.GatewayConfigKey}] key");
                }
            }

            // The path is resolved with standard relative-URI rules. A base path ending in a slash
            // keeps its last segment, while one without the trailing slash has that segment
            // replaced by the path.
            var uri = new Uri(new Uri(baseAddress), path);

            return uri.ToString();
        }

        /// <summary>
        /// The steps run in a fixed order: shared client settings first, then the method-specific
        /// setup from the caller, then headers and behaviors. Because headers are applied last,
        /// they are added on top of anything the earlier steps set.
        /// </summary>
        private HttpWebRequest CreateHttpWebRequest<TRequest>(TRequest request, string requestUri,
            Action<HttpWebRequest> configureRequest) where TRequest : IRequest
        {
            var webReq = WebRequest.CreateHttp(requestUri);

            this._httpClientConfiguration.Apply(webReq);

            configureRequest.Invoke(webReq);

            this.ApplyHeadersAndBehaviors(request, new HttpWebRequestHeaderContainer(webReq));

            return webReq;
        }

        /// <summary>
        /// Configured headers go first and behaviors second, and this order is the same for both
        /// request types through the IHttpHeaderContainer adapters.
        /// </summary>
        private void ApplyHeadersAndBehaviors<TRequest>(TRequest request, IHttpHeaderContainer headerContainer) where TRequest : IRequest
        {
            this.ApplyHeaders(headerContainer);
            this.ApplyBehaviors(request, headerContainer);
        }
        
        private void ApplyBehaviors<TRequest>(TRequest request, IHttpHeaderContainer headerContainer) where TRequest : IRequest
        {
            foreach (var behavior in this._httpClientBehaviors)
            {
                behavior.Apply(request, headerContainer);
            }
        }

        private void ApplyHeaders(IHttpHeaderContainer headers)
        {
            foreach (var header in this.Configuration.Headers)
            {
                // The Authorization entry goes through a virtual hook so a subclass can change how
                // the token is written. Every other header is copied as is.
                if (header.Key == "Authorization")
                {
                    ApplyAuthorizationHeader(headers, header.Value);
                }
                else
                {
                    headers.Add(header.Key, header.Value);
                }
            }
        }

        protected virtual void ApplyAuthorizationHeader(IHttpHeaderContainer headers, string token)
        {
            headers.Add("Authorization", token);
        }

        private TResponse DeserializeResponse<TResponse>(HttpWebResponse response, string urlPath, HttpSenderStopwatches stopwatches, bool checkStatusCode)
        {
            // A missing response stream is treated as an empty body, and the shared deserializer
            // then rejects that body as not JSON.
            using (var stream = response.GetResponseStream() ?? new MemoryStream())
            using (var streamReader = new StreamReader(stream))
            {
                var responseString = streamReader.ReadToEnd();

                return DeserializeResponse<TResponse>(responseString, urlPath, response.StatusCode, checkStatusCode, stopwatches);
            }
        }

        private async Task<TResponse> DeserializeResponseAsync<TResponse>(HttpResponseMessage response, string urlPath, HttpSenderStopwatches stopwatches, bool checkStatusCode)
        {
            var responseString = await response.Content.ReadAsStringAsync();

            return DeserializeResponse<TResponse>(responseString, urlPath, response.StatusCode, checkStatusCode, stopwatches);
        }

        /// <summary>
        /// Every JSON reply passes through here, sync or async. The call timing stops here, then
        /// the body is checked, parsed with the JSON service's settings, and its timings are
        /// logged.
        /// </summary>
        private TResponse DeserializeResponse<TResponse>(string responseString, string urlPath, HttpStatusCode statusCode, bool checkStatusCode, HttpSenderStopwatches stopwatches)
        {
            stopwatches.StopCallMeasurement();
            
            // An empty body or an HTML document is rejected before parsing, with its status code
            // and raw text kept in the exception.
            var isEmpty = responseString.Length == 0;
            var htmlErrorPage = responseString.StartsWith("<!DOCTYPE");
            if (isEmpty || htmlErrorPage)
            {
                throw new CustomHttpException(statusCode, urlPath, responseString, "Received not JSON");
            }

            var settings = this._jsonService.CreateSettings();

            stopwatches.StartDeserializationMeasurement();
            TResponse response;

            try
            {
                // Parsing happens before the status check, so the error body of a non-2xx reply is
                // also deserialized. If that body is not valid JSON, the caller gets this
                // InvalidOperationException instead of CustomHttpException.
                response = JsonConvert.DeserializeObject<TResponse>(responseString, settings);
            }
            catch (Exception exc)
            {
                throw new InvalidOperationException($"Response deserialization failed. Response string:\r\n[{responseString}]", exc);
            }

            stopwatches.StopMeasurements();
            // Only calls that reach this line are logged. Binary stream and HTML replies that are
            // not JSON return without a performance entry.
            this._log.Performance($"{urlPath} {stopwatches.GetDisplayValue()}");
            
            // Only 2xx counts as success: 204 passes, while 302 fails because it is not below 300
            // (Ambiguous).
            var success = statusCode >= HttpStatusCode.OK && statusCode < HttpStatusCode.Ambiguous;
            // Stream and HTML callers pass false, so a JSON error payload is returned as a
            // Response value rather than thrown.
            if (checkStatusCode == false || success)
            {
                return response;
            }

            throw new CustomHttpException(statusCode, urlPath, responseString, "Unsuccessful HTTP response code");
        }

        private async Task<Response<IStreamWithMetadata>> GetStreamWithMetadataAsync(HttpResponseMessage response, string urlPath, HttpSenderStopwatches stopwatches)
        {
            // A JSON content type is taken to mean a serialized Response, usually an error. Any
            // other media type is treated as the payload itself.
            var headers = response.Content.Headers;
            var mediaType = headers.ContentType.MediaType;
            if (mediaType == "application/json")
            {
                return await DeserializeResponseAsync<Response<IStreamWithMetadata>>(response, urlPath, stopwatches, checkStatusCode: false);
            }

            // The response is kept open by the wrapper, so this stream stays readable after the
            // calling method returns.
            var stream = await response.Content.ReadAsStreamAsync();
            var streamWithMetadata = new StreamWithMetadataAndDisposableContext(response)
            {
                Stream = stream,
                FileName = headers.ContentDisposition?.FileName,
                MediaType = mediaType,
                StreamLength = headers.ContentLength.GetValueOrDefault(),
                Inline = headers.ContentDisposition?.DispositionType == "inline",
                ExpiresInMinutes = headers.Expires.HasValue ? (int)((DateTimeOffset)headers.Expires - DateTimeOffset.Now).TotalMinutes : 0
            };

            return Response<IStreamWithMetadata>.Create(streamWithMetadata);
        }
        
        private Response<IStreamWithMetadata> GetStreamWithMetadata(HttpWebResponse response, string urlPath, HttpSenderStopwatches stopwatches)
        {
            var headers = response.Headers;
            
            // The raw Content-Type header is parsed to drop parameters such as charset, so
            // "application/json; charset=utf-8" still matches the JSON check.
            var contentType = new ContentType(response.Headers["Content-Type"]);
            var mediaType = contentType.MediaType;
            if (mediaType == "application/json")
            {
                return DeserializeResponse<Response<IStreamWithMetadata>>(response, urlPath, stopwatches, checkStatusCode: false);
            }
            
            var contentDisposition = headers["Content-Disposition"];
            // With no Content-Disposition header there is no parsed value, so FileName ends up
            // null and Inline ends up false.
            var dispo = !string.IsNullOrEmpty(contentDisposition) ? ContentDispositionHeaderValue.Parse(contentDisposition) : null;
            
            var expirationDateTime = 0;
            
            var stringExpires = response.Headers["Expires"];
            // An Expires value that cannot be parsed is treated the same as a missing one and
            // leaves the value at 0.
            if (stringExpires != null && DateTimeOffset.TryParse(stringExpires, out var dateTimeOffset))
            {
                expirationDateTime = (int)(dateTimeOffset - DateTimeOffset.Now).TotalMinutes;
            }
            
            var stream = new StreamWithMetadataAndDisposableContext(response)
            {
                Stream = response.GetResponseStream(),
                FileName = dispo?.FileName?.Trim('"'),
                MediaType = mediaType,
                StreamLength = response.ContentLength,
                Inline = dispo?.DispositionType == "inline",
                ExpiresInMinutes = expirationDateTime,
            };

            return Response<IStreamWithMetadata>.Create(stream);
        }

        /// <summary>
        /// Pairs the response stream with the response that owns it. Disposing the wrapper disposes
        /// that response, so consumers must dispose the wrapper once they finish reading.
        /// </summary>
        private sealed class StreamWithMetadataAndDisposableContext : IStreamWithMetadata, IDisposable
        {
            private readonly IDisposable _disposable;

            public StreamWithMetadataAndDisposableContext(IDisposable disposable)
            {
                _disposable = disposable;
            }

            public void Dispose()
            {
                this._disposable.Dispose();
            }

            public required Stream Stream { get; init; }

            public required string MediaType { get; init; }

            public required string FileName { get; init; }

            public required long StreamLength { get; init; }

            public required bool Inline { get; init; }

            public required int ExpiresInMinutes { get; init; }
        }
        
        public virtual async Task<Response<HtmlPage>> GetHtmlPageAsync(IRequest request, string moduleName, string serviceName, string method)
        {
            var stopwatches = HttpSenderStopwatches.Start();

            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);
            var stringParameters = "/?" + new ParameterEncoder().EncodeUriParameter(request);
            
            using (var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, this.GetRequestUrl(urlPath) + stringParameters))
            {
                this.ApplyHeadersAndBehaviors(request, new HttpRequestMessageHeaderContainer(httpRequestMessage));
                
                var httpClient = this._httpClientFacade.GetHttpClient();
                
                stopwatches.StartCallMeasurement();
                // ResponseContentRead buffers the whole body before returning, so disposing the
                // response after GetHtmlPageInternalAsync is fine here, unlike the stream variant.
                using (var response = await httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                {
                    return await GetHtmlPageInternalAsync(response, urlPath, stopwatches).ConfigureAwait(false);
                }
            }
        }
        
        public virtual Response<HtmlPage> GetHtmlPage(IRequest request, string moduleName, string serviceName, string method)
        {
            var stopwatches = HttpSenderStopwatches.Start();

            var urlPath = this.ApiUrlMap.GetPath(moduleName, serviceName, method);
            var stringParameters = "/?" + new ParameterEncoder().EncodeUriParameter(request);

            stopwatches.StartCallMeasurement();
            // DoGet returns error replies too, so an error body that is not JSON is returned as
            // HTML text and does not cause an exception.
            using (var httpWebResponse = this.DoGet(request, this.GetRequestUrl(urlPath) + stringParameters))
            {
                return GetHtmlPageInternal(httpWebResponse, urlPath, stopwatches);
            }
        }
        
        private async Task<Response<HtmlPage>> GetHtmlPageInternalAsync(HttpResponseMessage response, string urlPath, HttpSenderStopwatches stopwatches)
        {
            var headers = response.Content.Headers;
            var mediaType = headers.ContentType.MediaType;
            if (mediaType == "application/json")
            {
                return await DeserializeResponseAsync<Response<HtmlPage>>(response, urlPath, stopwatches, checkStatusCode: false);
            }
            
            // The body is read as text with the charset from the content headers, and no status
            // check is made on this path.
            var html = await response.Content.ReadAsStringAsync();
            var dhtml = new HtmlPage {Html = html};
            
            return Response<HtmlPage>.Create(dhtml);
        }
        
        private Response<HtmlPage> GetHtmlPageInternal(HttpWebResponse response, string urlPath, HttpSenderStopwatches stopwatches)
        {
            var contentType = new ContentType(response.Headers["Content-Type"]);
            var mediaType = contentType.MediaType;
            if (mediaType == "application/json")
            {
                return DeserializeResponse<Response<HtmlPage>>(response, urlPath, stopwatches, checkStatusCode: false);
            }
            
            // A null response stream produces an empty page rather than an error.
            using (var stream = response.GetResponseStream() ?? new MemoryStream())
            using (var streamReader = new StreamReader(stream))
            {
                var html = streamReader.ReadToEnd();
                var dhtml = new HtmlPage {Html = html};
            
                return Response<HtmlPage>.Create(dhtml);
            }
        }
    }
}
