// Stand-in for Microsoft.PowerBI.Api.PowerBIClient and Microsoft.Rest.HttpOperationException (not served): the operations the
// SyncTool calls, each one request to the Power BI REST API (https://api.powerbi.com/v1.0/myorg/...).
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.PowerBI.Api.Models;

namespace Microsoft.Rest
{
    public class HttpResponseMessageWrapper
    {
        public HttpResponseMessageWrapper(HttpStatusCode statusCode, string content)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public HttpStatusCode StatusCode { get; }
        public string Content { get; }
    }

    /// <summary>A Power BI call answered with an unsuccessful status; <see cref="Response"/> holds status and body.</summary>
    public class HttpOperationException : Exception
    {
        public HttpOperationException(string message, HttpResponseMessageWrapper response) : base(message) => Response = response;

        public HttpResponseMessageWrapper Response { get; }
    }
}

namespace Microsoft.PowerBI.Api
{
    public class PowerBIClient : IDisposable
    {
        internal static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() },
        };

        private readonly HttpClient _http;
        private readonly bool _ownsHttp;

        /// <param name="baseUri">The service root, e.g. https://api.powerbi.com</param>
        /// <param name="accessToken">Gives the bearer token of each request.</param>
        public PowerBIClient(Uri baseUri, Func<string> accessToken, HttpClient? httpClient = null)
        {
            BaseUri = baseUri;
            AccessToken = accessToken;
            _ownsHttp = httpClient == null;
            _http = httpClient ?? new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
            Groups = new GroupsOperations(this);
            Datasets = new DatasetsOperations(this);
            Imports = new ImportsOperations(this);
            Gateways = new GatewaysOperations(this);
            Reports = new ReportsOperations(this);
        }

        public Uri BaseUri { get; }
        private Func<string> AccessToken { get; }
        public GroupsOperations Groups { get; }
        public DatasetsOperations Datasets { get; }
        public ImportsOperations Imports { get; }
        public GatewaysOperations Gateways { get; }
        public ReportsOperations Reports { get; }

        internal T? Send<T>(HttpMethod method, string path, object? body = null, HttpContent? content = null)
        {
            using var request = new HttpRequestMessage(method, new Uri(BaseUri, "v1.0/myorg/" + path));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken());
            request.Content = content ?? (body == null ? null : new StringContent(JsonSerializer.Serialize(body, body.GetType(), Json), Encoding.UTF8, "application/json"));
            // Each request goes out only once in this stub, whereas the SDK's client retries
            // transient failures, such as most 5xx answers, before it throws.
            using var response = _http.Send(request);
            var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                throw new Microsoft.Rest.HttpOperationException(
                    $"Operation returned an invalid status code '{response.StatusCode}'", new Microsoft.Rest.HttpResponseMessageWrapper(response.StatusCode, text));
            }
            return typeof(T) == typeof(object) || string.IsNullOrWhiteSpace(text) ? default : JsonSerializer.Deserialize<T>(text, Json);
        }

        internal void Send(HttpMethod method, string path, object? body = null) => Send<object>(method, path, body);

        /// <summary>The answer's body as a stream (the caller disposes it).</summary>
        internal Stream GetStream(string path)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(BaseUri, "v1.0/myorg/" + path));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken());
            var response = _http.Send(request, HttpCompletionOption.ResponseHeadersRead);
            if (!response.IsSuccessStatusCode)
            {
                var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                response.Dispose();
                throw new Microsoft.Rest.HttpOperationException(
                    $"Operation returned an invalid status code '{response.StatusCode}'", new Microsoft.Rest.HttpResponseMessageWrapper(response.StatusCode, text));
            }
            return response.Content.ReadAsStream();
        }

        public void Dispose()
        {
            if (_ownsHttp)
            {
                _http.Dispose();
            }
        }
    }

    public class GroupsOperations(PowerBIClient client)
    {
        /// <param name="filter">An OData filter, e.g. name eq 'Sales'.</param>
        public Groups GetGroups(string? filter = null, int? top = null, int? skip = null)
        {
            var query = new List<string>();
            if (filter != null) query.Add("$filter=" + Uri.EscapeDataString(filter));
            if (top != null) query.Add("$top=" + top);
            if (skip != null) query.Add("$skip=" + skip);
            return client.Send<Groups>(HttpMethod.Get, "groups" + (query.Count > 0 ? "?" + string.Join("&", query) : "")) ?? new Groups();
        }

        public Group CreateGroup(GroupCreationRequest request, bool? workspaceV2 = true) =>
            client.Send<Group>(HttpMethod.Post, "groups" + (workspaceV2 == true ? "?workspaceV2=True" : ""), request)!;

        public void AddGroupUser(Guid groupId, GroupUser user) => client.Send(HttpMethod.Post, $"groups/{groupId}/users", user);

        public void AssignToCapacity(Guid groupId, AssignToCapacityRequest request) =>
            client.Send(HttpMethod.Post, $"groups/{groupId}/AssignToCapacity", request);
    }

    public class DatasetsOperations(PowerBIClient client)
    {
        public Models.Datasets GetDatasetsInGroup(Guid groupId) =>
            client.Send<Models.Datasets>(HttpMethod.Get, $"groups/{groupId}/datasets") ?? new Models.Datasets();

        public void RefreshDatasetInGroup(Guid groupId, string datasetId, DatasetRefreshRequest? request = null) =>
            client.Send(HttpMethod.Post, $"groups/{groupId}/datasets/{datasetId}/refreshes", request ?? new DatasetRefreshRequest());

        /// <summary>The refresh history, newest first.</summary>
        public Refreshes GetRefreshHistoryInGroup(Guid groupId, string datasetId, int? top = null) =>
            client.Send<Refreshes>(HttpMethod.Get, $"groups/{groupId}/datasets/{datasetId}/refreshes" + (top != null ? "?$top=" + top : "")) ?? new Refreshes();

        public void TakeOverInGroup(Guid groupId, string datasetId) =>
            client.Send(HttpMethod.Post, $"groups/{groupId}/datasets/{datasetId}/Default.TakeOver");

        public void UpdateParametersInGroup(Guid groupId, string datasetId, UpdateMashupParametersRequest request) =>
            client.Send(HttpMethod.Post, $"groups/{groupId}/datasets/{datasetId}/Default.UpdateParameters", request);

        public Dataset GetDatasetInGroup(Guid groupId, string datasetId) =>
            client.Send<Dataset>(HttpMethod.Get, $"groups/{groupId}/datasets/{datasetId}")!;

        /// <summary>Runs DAX queries against the dataset (the executeQueries call); the answer holds one result per query.</summary>
        public DatasetExecuteQueriesResponse ExecuteQueriesInGroup(Guid groupId, string datasetId, DatasetExecuteQueriesRequest request) =>
            client.Send<DatasetExecuteQueriesResponse>(HttpMethod.Post, $"groups/{groupId}/datasets/{datasetId}/executeQueries", request)!;

        public Models.Datasources GetDatasourcesInGroup(Guid groupId, string datasetId) =>
            client.Send<Models.Datasources>(HttpMethod.Get, $"groups/{groupId}/datasets/{datasetId}/datasources") ?? new Models.Datasources();

        public void UpdateRefreshScheduleInGroup(Guid groupId, string datasetId, RefreshScheduleRequest request) =>
            client.Send(HttpMethod.Patch, $"groups/{groupId}/datasets/{datasetId}/refreshSchedule", request);
    }

    public class ReportsOperations(PowerBIClient client)
    {
        public Models.Reports GetReportsInGroup(Guid groupId) =>
            client.Send<Models.Reports>(HttpMethod.Get, $"groups/{groupId}/reports") ?? new Models.Reports();

        public Pages GetPagesInGroup(Guid groupId, Guid reportId) =>
            client.Send<Pages>(HttpMethod.Get, $"groups/{groupId}/reports/{reportId}/pages") ?? new Pages();

        public Export ExportToFileInGroup(Guid groupId, Guid reportId, ExportReportRequest request) =>
            client.Send<Export>(HttpMethod.Post, $"groups/{groupId}/reports/{reportId}/ExportTo", request)!;

        public Export GetExportToFileStatusInGroup(Guid groupId, Guid reportId, string exportId) =>
            client.Send<Export>(HttpMethod.Get, $"groups/{groupId}/reports/{reportId}/exports/{exportId}")!;

        public Stream GetFileOfExportToFileInGroup(Guid groupId, Guid reportId, string exportId) =>
            client.GetStream($"groups/{groupId}/reports/{reportId}/exports/{exportId}/file");
    }

    public class ImportsOperations(PowerBIClient client)
    {
        /// <summary>Uploads a .pbix as multipart form data; the answer is the import, whose state is then polled.</summary>
        public Import PostImportWithFileInGroup(Guid groupId, Stream file, string? datasetDisplayName = null, ImportConflictHandlerMode? nameConflict = null)
        {
            var query = new List<string>();
            if (datasetDisplayName != null) query.Add("datasetDisplayName=" + Uri.EscapeDataString(datasetDisplayName));
            if (nameConflict != null) query.Add("nameConflict=" + (string)nameConflict.Value);
            var content = new MultipartFormDataContent();
            var part = new StreamContent(file);
            part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(part, "file", (datasetDisplayName ?? "import") + ".pbix");
            return client.Send<Import>(HttpMethod.Post, $"groups/{groupId}/imports" + (query.Count > 0 ? "?" + string.Join("&", query) : ""), content: content)!;
        }

        public Import GetImportInGroup(Guid groupId, Guid importId) =>
            client.Send<Import>(HttpMethod.Get, $"groups/{groupId}/imports/{importId}")!;
    }

    public class GatewaysOperations(PowerBIClient client)
    {
        public Gateway GetGateway(Guid gatewayId) => client.Send<Gateway>(HttpMethod.Get, $"gateways/{gatewayId}")!;

        public void UpdateDatasource(Guid gatewayId, Guid datasourceId, UpdateDatasourceRequest request) =>
            client.Send(HttpMethod.Patch, $"gateways/{gatewayId}/datasources/{datasourceId}", request);
    }
}
