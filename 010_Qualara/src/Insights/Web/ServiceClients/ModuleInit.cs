/*
 * Registers the Insights web service clients with the app container. The assistant, Power BI
 * integration and Power BI report clients are each registered under four interfaces: the sync
 * client interface, the async client interface, and an IWebClient wrapper of each. Any of these
 * interfaces then resolves to the same concrete class. Whether they share one instance depends on
 * the registry's lifetime rules.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Insights.Web.ServiceClients;

internal class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Each client repeats the same four registrations. A new client needs all four, or the
    /// interfaces it leaves out have no registration here.
    /// </summary>
    public void RegisterComponents
        (IQualaraAppContainerRegistry registry)
    {
        //AssistantApiServiceClient
        registry
            .Register<IWebClient<IAssistantApiServiceAsyncClient>, AssistantApiServiceClient>();
        registry
            .Register<IAssistantApiServiceAsyncClient, AssistantApiServiceClient>();
        registry
            .Register<IWebClient<IAssistantApiServiceClient>, AssistantApiServiceClient>();
        registry
            .Register<IAssistantApiServiceClient, AssistantApiServiceClient>();

        //PowerBiIntegrationApiServiceClient
        registry
            .Register<IWebClient<IPowerBiIntegrationApiServiceAsyncClient>, PowerBiIntegrationApiServiceClient>();
        registry
            .Register<IPowerBiIntegrationApiServiceAsyncClient, PowerBiIntegrationApiServiceClient>();
        registry
            .Register<IWebClient<IPowerBiIntegrationApiServiceClient>, PowerBiIntegrationApiServiceClient>();
        registry
            .Register<IPowerBiIntegrationApiServiceClient, PowerBiIntegrationApiServiceClient>();

        //PowerBiReportApiServiceClient
        registry
            .Register<IWebClient<IPowerBiReportApiServiceAsyncClient>, PowerBiReportApiServiceClient>();
        registry
            .Register<IPowerBiReportApiServiceAsyncClient, PowerBiReportApiServiceClient>();
        registry
            .Register<IWebClient<IPowerBiReportApiServiceClient>, PowerBiReportApiServiceClient>();
        registry
            .Register<IPowerBiReportApiServiceClient, PowerBiReportApiServiceClient>();
    }
}
