using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;

// The gateway stand-in answers each service method with the reply its last test registered, for the whole process: no
// two test classes run at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The test process's SyncTool configuration: a loopback stand-in of the Qualara gateway, named as
/// GatewayUrl in a config file that System.Configuration reads (APP_CONFIG_FILE), and the
/// credential and state stores in a temporary folder.
/// </summary>
public static class SyncToolHost
{
    public static readonly GatewayStandIn Gateway = new();

    /// <summary>A loopback stand-in of the e-conomic REST API (EconomicRestApiBaseUrl).</summary>
    public static readonly GatewayStandIn Economic = new();

    static SyncToolHost()
    {
        var folder = Directory.CreateTempSubdirectory("synctool-tests").FullName;
        var config = Path.Combine(folder, "tests.config");
        Directory.CreateDirectory(Path.Combine(folder, "compare")); // the program writes its run records here only when it exists
        File.WriteAllText(config, $"""
            <configuration>
              <configSections>
                <section name="KeyValues" type="System.Configuration.NameValueSectionHandler, System.Configuration.ConfigurationManager" />
              </configSections>
              <KeyValues>
                <add key="GatewayUrl" value="{Gateway.BaseUrl}{"{0}"}/" />
                <add key="CompareDirectory" value="{Path.Combine(folder, "compare")}" />
                <add key="EconomicRestApiBaseUrl" value="{Economic.BaseUrl}" />
                <add key="EconomicRestApiAppSecretToken" value="test-app-secret" />
              </KeyValues>
            </configuration>
            """);
        AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", config);
        CredentialManager.Store = new FileCredentialStore(Path.Combine(folder, "credentials.json"));
        Registry.Backend = new FileExecutionStateStore(Path.Combine(folder, "state.json"));
    }

    /// <summary>A model and controller whose active step reads <paramref name="file"/> with the given mappings.</summary>
    public static ModelController ControllerFor(string file, params (string Destination, string Source)[] mappings)
    {
        var controller = new ModelController(new Model());
        // As during a run: the readers' column helpers find the step through this.
        Sync.Extensions.OleDbDataReaderExtensions.ModelController.Value = controller;
        var step = controller.Model.Settings.ActiveStepSettings;
        step.FileName = file;
        step.UseNativeFileProvider = true;
        foreach (var (destination, source) in mappings)
        {
            step.DestinationSourceMappings.Add(new DestinationSourceMapping(step) { DestinationColumn = destination, SourceColumn = source, AllowUpdate = true });
        }
        return controller;
    }
}

/// <summary>
/// Stand-in of the Qualara gateway on 127.0.0.1: records every call (path and JSON body) and answers
/// each with the reply registered for the last segment of its path (the service method).
/// </summary>
public sealed class GatewayStandIn
{
    private readonly HttpListener _listener = new();
    private readonly ConcurrentDictionary<string, Func<string, string>> _replies = new(StringComparer.OrdinalIgnoreCase);

    public GatewayStandIn()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public string BaseUrl { get; }

    public ConcurrentQueue<(string Path, string Body)> Calls { get; } = new();

    public void Reply(string method, Func<string, string> reply) => _replies[method] = reply;

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            var context = await _listener.GetContextAsync();
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            var path = context.Request.Url!.AbsolutePath;
            Calls.Enqueue((path, body));
            var method = path.TrimEnd('/').Split('/').Last();
            var answer = _replies.TryGetValue(method, out var reply) ? reply(body) : null;
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            var bytes = Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }
}
