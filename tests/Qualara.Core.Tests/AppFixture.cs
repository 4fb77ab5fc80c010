using System.Collections.Concurrent;
using NLog;
using NLog.Config;
using NLog.Targets;
using Qualara.Core.App;
using Qualara.Core.App.Builder.ServiceRegistration;
using Qualara.Core.App.ModuleInits;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.ServiceImpl;

namespace Qualara.Core.Tests;

/// <summary>
/// The application as a host starts it: Bootstrapper, module loading, Build and Init, once per test run.
/// NLog writes into a memory target that the tests read.
/// </summary>
public sealed class AppFixture
{
    public AppFixture()
    {
        Log = new LinesTarget { Layout = "${logger}|${level}|${message}" };
        var config = new LoggingConfiguration();
        config.AddRuleForAllLevels(Log);
        LogManager.Configuration = config;

        App = Bootstrapper.CreateApplication().Build();
        App.Init();
    }

    public IApplication App { get; }
    public IAppContainer Container => App.Context.Container;
    public LinesTarget Log { get; }

    public bool Logged(string text) => Log.Lines.Any(l => l.Contains(text));
}

/// <summary>Keeps every rendered log line; safe to read while loggers write.</summary>
public sealed class LinesTarget : TargetWithLayout
{
    public ConcurrentQueue<string> Lines { get; } = new();
    protected override void Write(LogEventInfo logEvent) => Lines.Enqueue(RenderLogEvent(Layout, logEvent));
}

[CollectionDefinition("app")]
public sealed class AppCollection : ICollectionFixture<AppFixture>;

public interface IGreeter { string Greet(); }
public sealed class Greeter : IGreeter { public string Greet() => "hello"; }

/// <summary>Found by the module loader as a registrar of this (Qualara.*) assembly.</summary>
public sealed class TestRegistrar : IModuleRegistrar
{
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
        registry.Register<IGreeter, Greeter>();
        registry.Register<IWebClient<ITestApiService>, TestWebClient>();
    }
}

/// <summary>Found by the module loader as a server module init.</summary>
public sealed class TestModuleInit : EmptyModuleInit, IServerModuleInit
{
    public override ModuleInitStage Stage => ModuleInitStage.Other;

    public override void RegisterComponents(IAppContainerRegistry container)
    {
        container.RegisterInstance(new ServiceDescriptor("tests"));
    }

    public void RegisterServices(IServiceRegistryRegistrator serviceRegistry)
    {
        serviceRegistry.RegisterService<ITestApiService, TestApiService>();
    }
}

[ApiService(RequiresAuthorization = BooleanOption.False)]
public interface ITestApiService
{
    Response<int> GetAnswerAsync(GetServiceInfoRequest request);
}

public sealed class TestApiService : ITestApiService, IApiServiceProxy
{
    public WebClientConfiguration Configuration { get; init; }
    public Response<int> GetAnswerAsync(GetServiceInfoRequest request) => Response<int>.Create(42);
}

public sealed class TestWebClient : IWebClient<ITestApiService>
{
    private WebClientConfiguration _configuration;
    public ITestApiService Service => new TestApiService { Configuration = _configuration };
    public void Init(WebClientConfiguration configuration) => _configuration = configuration;
}
