/*
 * Registers the two DMR clients with the container, each under four keys: its async interface, its
 * blocking interface, and the IWebClient form of each. Consumers can then resolve whichever form
 * they need, and the method only calls Register and keeps no state.
 */
namespace Qualara.Dmr.Web.ServiceClients;

internal class ModuleInit:Qualara.Core.Contract.App.IModuleRegistrar
{
    /// <summary>
    /// Keep the four lines for each client together when adding clients, so that every key for a
    /// client maps to the same class.
    /// </summary>
    public void RegisterComponents(Qualara.Core.Contract.App.IQualaraAppContainerRegistry registry)
    {
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IDmrImportApiServiceAsyncClient>, DmrImportApiServiceClient>();
        registry.Register<IDmrImportApiServiceAsyncClient, DmrImportApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IDmrImportApiServiceClient>, DmrImportApiServiceClient>();
        registry.Register<IDmrImportApiServiceClient, DmrImportApiServiceClient>();

        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IDmrLookupApiServiceAsyncClient>, DmrLookupApiServiceClient>();
        registry.Register<IDmrLookupApiServiceAsyncClient, DmrLookupApiServiceClient>();
        registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IDmrLookupApiServiceClient>, DmrLookupApiServiceClient>();
        registry.Register<IDmrLookupApiServiceClient, DmrLookupApiServiceClient>();
    }
}
