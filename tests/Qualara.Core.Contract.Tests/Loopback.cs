using System.Net;
using System.Net.Sockets;
using System.Text;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Upload;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.WebClient.ContentSerializers;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.Core.Contract.WebClient.HttpClientBehaviors;

namespace Qualara.Core.Contract.Tests;

/// <summary>
/// A one-request HTTP server on 127.0.0.1 that records what it got and sends a canned reply.
/// </summary>
internal sealed class Loopback : IDisposable
{
    private readonly HttpListener _listener = new();

    public Loopback(int status, string body, string contentType = "application/json", Action<HttpListenerResponse>? headers = null)
    {
        // Binding to port 0 lets the system pick a free port, which is then released so
        // HttpListener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // HttpListener prefixes must end with a slash.
        BaseAddress = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseAddress);
        _listener.Start();
        // Exactly one request is answered; the task ends after replying.
        Served = Task.Run(async () =>
        {
            var context = await _listener.GetContextAsync();
            var request = context.Request;
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            // The request body is read in full before any reply is written.
            var got = (request.HttpMethod, request.RawUrl!, request.Headers, request.ContentType, await reader.ReadToEndAsync());
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            // Extra headers are added before the body is written, since headers cannot change once
            // output has begun.
            headers?.Invoke(context.Response);
            await context.Response.OutputStream.WriteAsync(bytes);
            // Closing the response ends the body the client waits for.
            context.Response.Close();
            return got;
        });
    }

    public string BaseAddress { get; }

    public Task<(string Method, string Url, System.Collections.Specialized.NameValueCollection Headers, string? ContentType, string Body)> Served { get; }

    public void Dispose() => _listener.Close();

    /// <summary>
    /// The JSON service and the HTTP sender as the contract module registers them.
    /// </summary>
    public static JsonService Json()
    {
        // The registry maps model types for the polymorphic serializer, which creates instances
        // through ActivatorContainer.
        var registry = new PolymorphicModelRegistry(PolymorphicModelRegistrySettings.Instance, new NoOpLogger<PolymorphicModelRegistry>());
        var polymorphic = new PolymorphicModelJsonSerializer(new ActivatorContainer(), registry, new ModelTypeProvider());
        return new JsonService(new CustomConverter([polymorphic], registry));
    }

    public static HttpSender Sender(JsonService json)
    {
        // A configuration with no keys; the two client behaviors put the token scope into
        // Authorization and the UI culture into Accept-Language, as WebClientTests checks.
        var configuration = new HttpClientConfiguration(new NoKeys());
        return new HttpSender(json,
            new HttpContentSerializerResolver(() => new JsonHttpContentSerializer(json), () => new MultipartUploadCommandHttpContentSerializer()),
            new NoOpLogger<HttpSender>(), new HttpClientFacade(configuration), configuration, new NoKeys(),
            [new AuthorizationTokenClientBehavior(), new CultureInfoClientBehavior()]);
    }

    private sealed class ActivatorContainer : IQualaraAppContainer
    {
        public T Resolve<T>() => (T)Resolve(typeof(T));
        /// <summary>
        /// Creates by reflection, including types with non-public constructors, but only through a
        /// parameterless constructor; nothing is injected.
        /// </summary>
        public object Resolve(Type type) => Activator.CreateInstance(type, nonPublic: true)!;
    }

    private sealed class NoKeys : IKeyValueConfiguration
    {
        /// <summary>
        /// Holds no entries.
        /// </summary>
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
