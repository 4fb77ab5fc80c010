/*
 * Registers every AI web client with the application container so other code can depend on
 * interfaces instead of concrete classes. Each of the five clients is bound under four service
 * types: the async interface, the blocking interface, and the IWebClient wrapper of each.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Registrations are made in pairs per interface. Dropping one leaves that service type
        /// unresolvable while the others still work.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // The IWebClient wrapper and the bare interface are both registered. A consumer can
            // then ask for either form and still get the chat client; the same pattern repeats for
            // each client below.
            registry.Register<IWebClient<IAiChatApiServiceAsyncClient>, AiChatApiServiceClient>();
            registry.Register<IAiChatApiServiceAsyncClient, AiChatApiServiceClient>();
            registry.Register<IWebClient<IAiChatApiServiceClient>, AiChatApiServiceClient>();
            registry.Register<IAiChatApiServiceClient, AiChatApiServiceClient>();
            registry.Register<IWebClient<IAiInteractionTypeApiServiceAsyncClient>, AiInteractionTypeApiServiceClient>();
            registry.Register<IAiInteractionTypeApiServiceAsyncClient, AiInteractionTypeApiServiceClient>();
            registry.Register<IWebClient<IAiInteractionTypeApiServiceClient>, AiInteractionTypeApiServiceClient>();
            registry.Register<IAiInteractionTypeApiServiceClient, AiInteractionTypeApiServiceClient>();
            registry.Register<IWebClient<IAiUsageApiServiceAsyncClient>, AiUsageApiServiceClient>();
            registry.Register<IAiUsageApiServiceAsyncClient, AiUsageApiServiceClient>();
            registry.Register<IWebClient<IAiUsageApiServiceClient>, AiUsageApiServiceClient>();
            registry.Register<IAiUsageApiServiceClient, AiUsageApiServiceClient>();
            registry.Register<IWebClient<IAnthropicModelPricingApiServiceAsyncClient>, AnthropicModelPricingApiServiceClient>();
            registry.Register<IAnthropicModelPricingApiServiceAsyncClient, AnthropicModelPricingApiServiceClient>();
            registry.Register<IWebClient<IAnthropicModelPricingApiServiceClient>, AnthropicModelPricingApiServiceClient>();
            registry.Register<IAnthropicModelPricingApiServiceClient, AnthropicModelPricingApiServiceClient>();
            registry.Register<IWebClient<IImproveTextApiServiceAsyncClient>, ImproveTextApiServiceClient>();
            registry.Register<IImproveTextApiServiceAsyncClient, ImproveTextApiServiceClient>();
            registry.Register<IWebClient<IImproveTextApiServiceClient>, ImproveTextApiServiceClient>();
            registry.Register<IImproveTextApiServiceClient, ImproveTextApiServiceClient>();
        }
    }
}
