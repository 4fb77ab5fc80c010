/*
 * Registers both DMR web clients with the application container. Each is bound under its async and
 * blocking interfaces and the IWebClient wrapper of each.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Dmr.Web.ServiceClients
{
    internal class ModuleInit : IModuleRegistrar
    {
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // Four registrations per client let consumers ask for any of these service types.
            registry.Register<IWebClient<IDmrImportApiServiceAsyncClient>, DmrImportApiServiceClient>();
            registry.Register<IDmrImportApiServiceAsyncClient, DmrImportApiServiceClient>();
            registry.Register<IWebClient<IDmrImportApiServiceClient>, DmrImportApiServiceClient>();
            registry.Register<IDmrImportApiServiceClient, DmrImportApiServiceClient>();
            registry.Register<IWebClient<IDmrLookupApiServiceAsyncClient>, DmrLookupApiServiceClient>();
            registry.Register<IDmrLookupApiServiceAsyncClient, DmrLookupApiServiceClient>();
            registry.Register<IWebClient<IDmrLookupApiServiceClient>, DmrLookupApiServiceClient>();
            registry.Register<IDmrLookupApiServiceClient, DmrLookupApiServiceClient>();
        }
    }
}
