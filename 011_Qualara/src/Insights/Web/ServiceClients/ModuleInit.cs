/*
 * Registers the three insights web clients in the application container, each under four service
 * types: the web-client interface over its async contract, the async contract itself, the
 * web-client interface over its sync contract, and the sync contract. Resolving any of the four
 * maps to the same implementing class. A new client class therefore needs all four lines here,
 * while a new method on an existing client needs none.
 */
using Qualara.Core.Contract.App;

namespace Qualara.Insights.Web.ServiceClients
{
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Holds no state; the registry passed in is the only thing it changes.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAssistantApiServiceAsyncClient>, AssistantApiServiceClient>();
            registry.Register<IAssistantApiServiceAsyncClient, AssistantApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAssistantApiServiceClient>, AssistantApiServiceClient>();
            registry.Register<IAssistantApiServiceClient, AssistantApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPowerBiIntegrationApiServiceAsyncClient>, PowerBiIntegrationApiServiceClient>();
            registry.Register<IPowerBiIntegrationApiServiceAsyncClient, PowerBiIntegrationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPowerBiIntegrationApiServiceClient>, PowerBiIntegrationApiServiceClient>();
            registry.Register<IPowerBiIntegrationApiServiceClient, PowerBiIntegrationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPowerBiReportApiServiceAsyncClient>, PowerBiReportApiServiceClient>();
            registry.Register<IPowerBiReportApiServiceAsyncClient, PowerBiReportApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPowerBiReportApiServiceClient>, PowerBiReportApiServiceClient>();
            registry.Register<IPowerBiReportApiServiceClient, PowerBiReportApiServiceClient>();
        }
    }
}
