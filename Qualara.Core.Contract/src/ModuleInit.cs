using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.WebClient.ContentSerializers;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.Core.Contract.WebClient.HttpClientBehaviors;

namespace Qualara.Core.Contract;

/// <summary>
/// Registers what a service client needs: the JSON service, the HTTP sender and its parts, and a
/// no-op log that a server module may replace. WebClientConfiguration and IKeyValueConfiguration
/// come from the caller.
/// </summary>
public class ModuleInit : IModuleRegistrar
{
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
        registry.RegisterInstance(PolymorphicModelRegistrySettings.Instance);
        registry.RegisterSingleton<IPolymorphicModelRegistry, PolymorphicModelRegistry>();
        registry.Register<IModelTypeProvider, ModelTypeProvider>();
        registry.RegisterMultiple<IJsonSerializer, PolymorphicModelJsonSerializer>();
        registry.RegisterSingleton<IJsonService, JsonService>();

        registry.Register<IHttpClientConfiguration, HttpClientConfiguration>();
        registry.RegisterSingleton<IHttpClientFacade, HttpClientFacade>();
        registry.RegisterSingleton<IHttpContentSerializerResolver, HttpContentSerializerResolver>();
        registry.RegisterMultiple<IHttpClientBehavior, AuthorizationTokenClientBehavior>();
        registry.RegisterMultiple<IHttpClientBehavior, CultureInfoClientBehavior>();
        registry.Register<IHttpSender, HttpSender>();

        registry.Register(typeof(ILog), typeof(NoOpLogger));
        registry.Register(typeof(ILog<>), typeof(NoOpLogger<>));
    }
}
