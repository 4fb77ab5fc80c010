/*
 * Builds a real container for the service-client tests. Clients implements the registry interface,
 * so it can be passed to a module's RegisterComponents; it forwards each call to an
 * AppContainerBuilder and records the type pairs. Build registers the contract module first, then
 * the given modules, then the gateway address and an empty key-value configuration, so any
 * resolved client calls that address. Gateway is a one-shot HTTP listener that clients can be
 * pointed at.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ServiceClients.Tests;

/// <summary>
/// A container as JalbeZas builds one: the contract module, the given module registrars, the gateway address.
/// Keeps the Register&lt;TFrom, TTo&gt; pairs the module registrars make.
/// </summary>
internal sealed class Clients : IQualaraAppContainerRegistry
{
    /// <summary>
    /// Build and every registry method write to this one builder.
    /// </summary>
    private readonly AppContainerBuilder _builder = new();

    /// <summary>
    /// Only the two Register overloads add to this list. Instance, multiple and singleton
    /// registrations are forwarded without being recorded.
    /// </summary>
    public List<(Type From, Type To)> Registered { get; } = [];

    public static (IQualaraAppContainer Container, List<(Type From, Type To)> Registered) Build(string gatewayUrl, params IModuleRegistrar[] modules)
    {
        var clients = new Clients();
        // The contract module registers straight on the builder, so its pairs are not in
        // Registered.
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(clients._builder);
        foreach (var module in modules)
            module.RegisterComponents(clients);
        clients._builder.RegisterInstance(new WebClientConfiguration { BaseAddress = gatewayUrl });
        clients._builder.RegisterInstance<IKeyValueConfiguration>(new NoKeys());
        return (clients._builder.Build(), clients.Registered);
    }

    /// <summary>The ModuleInit of every Qualara.&lt;Module&gt;.Web.ServiceClients beside the tests.</summary>
    public static IEnumerable<object[]> Modules() =>
        Directory.GetFiles(AppContext.BaseDirectory, "Qualara.*.Web.ServiceClients.dll")
            .Select(path => Path.GetFileNameWithoutExtension(path))
            .Order()
            .Select(name => new object[] { name });

    /// <summary>
    /// Loads the assembly by name and creates its &lt;name&gt;.ModuleInit type, allowing a
    /// non-public constructor. throwOnError makes a missing type fail with an exception instead of
    /// a null.
    /// </summary>
    public static IModuleRegistrar ModuleInit(string assembly) =>
        (IModuleRegistrar)Activator.CreateInstance(Assembly.Load(assembly).GetType(assembly + ".ModuleInit", throwOnError: true)!, nonPublic: true)!;

    public void Register<TFrom, TTo>() where TTo : TFrom
    {
        Registered.Add((typeof(TFrom), typeof(TTo)));
        _builder.Register<TFrom, TTo>();
    }

    public void Register(Type typeFrom, Type typeTo)
    {
        Registered.Add((typeFrom, typeTo));
        _builder.Register(typeFrom, typeTo);
    }

    public void RegisterInstance<T>(T item) where T : class => _builder.RegisterInstance(item);

    public void RegisterMultiple<TFrom, TTo>() where TTo : TFrom => _builder.RegisterMultiple<TFrom, TTo>();

    public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => _builder.RegisterSingleton<TFrom, TTo>();

    public IQualaraAppContainer Build() => _builder.Build();

    /// <summary>
    /// Supplies an empty dictionary, so any key lookup finds nothing.
    /// </summary>
    private sealed class NoKeys : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}

/// <summary>
/// The gateway on a loopback port for one request: records it and sends a canned reply.
/// </summary>
internal sealed class Gateway : IDisposable
{
    private readonly HttpListener _listener = new();

    /// <summary>
    /// Finds a free port with a port-0 probe as LoopbackServer does, then serves exactly one
    /// request. Served completes with the method, raw URL, content type and body that request
    /// carried, after the canned body has been written with the given content type and any extra
    /// headers.
    /// </summary>
    public Gateway(string body, string contentType = "application/json", Action<HttpListenerResponse>? headers = null)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        Served = Task.Run(async () =>
        {
            var context = await _listener.GetContextAsync();
            var got = (context.Request.HttpMethod, context.Request.RawUrl!, context.Request.ContentType,
                await new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEndAsync());
            context.Response.ContentType = contentType;
            // Headers are set before the body is written, because they are sent when output
            // starts.
            headers?.Invoke(context.Response);
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
            return got;
        });
    }

    public string Url { get; }

    public Task<(string Method, string Url, string? ContentType, string Body)> Served { get; }

    /// <summary>
    /// Closing the listener also ends a GetContextAsync that is still waiting when no request came,
    /// which faults Served.
    /// </summary>
    public void Dispose() => _listener.Close();
}
