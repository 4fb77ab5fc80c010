/*
 * Registers the core service clients with the application container. Each concrete client class is
 * mapped to two keys, IWebClient of its contract and the contract interface itself, so consumers
 * can resolve either form. Six clients are registered this way, and the method does nothing but
 * call Register in pairs.
 */
namespace Qualara.Core.Web.ServiceClients;

internal class ModuleInit:Qualara.Core.Contract.App.IModuleRegistrar
{
    /// <summary>
    /// Each pair must name the same client class on both lines; SystemApiServiceClient also
    /// implements ISystemApiServiceAsync, but only ISystemApiService and its IWebClient form are
    /// mapped for it here.
    /// </summary>
    public void RegisterComponents(Qualara.Core.Contract.App.IQualaraAppContainerRegistry registry)
    {
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Contract.Service.Diagnostic.IDiagnosticApiService>, DiagnosticApiServiceClient>();
        registry.Register<Qualara.Core.Contract.Service.Diagnostic.IDiagnosticApiService, DiagnosticApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Contract.Service.IConfigApiService>, ConfigApiServiceClient>();
        registry.Register<Qualara.Core.Contract.Service.IConfigApiService, ConfigApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Contract.Service.Messaging.IMessageSubscriptionApiService>, MessageSubscriptionApiServiceClient>();
        registry.Register<Qualara.Core.Contract.Service.Messaging.IMessageSubscriptionApiService, MessageSubscriptionApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Contract.Service.Messaging.IMessagingApiService>, MessagingApiServiceClient>();
        registry.Register<Qualara.Core.Contract.Service.Messaging.IMessagingApiService, MessagingApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Contract.Service.System.ISystemApiService>, SystemApiServiceClient>();
        registry.Register<Qualara.Core.Contract.Service.System.ISystemApiService, SystemApiServiceClient>();

        // The background workers contract lives in Qualara.Core.Workers rather than under
        // Contract.Service, but it is registered the same way.
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<Qualara.Core.Workers.IBackgroundWorkersApiService>, BackgroundWorkersApiServiceClient>();
        // Keyed on the Workers-namespace contract, which is the interface
        // BackgroundWorkersApiServiceClient implements.
        registry.Register<Qualara.Core.Workers.IBackgroundWorkersApiService, BackgroundWorkersApiServiceClient>();
    }
}
