/*
 * Builds a new dependency container for one target platform. It first runs the registration
 * modules of the contract, sync tool and core layers, then registers the shared key-value
 * configuration. It then registers the service-client module of each listed web area. Last, it
 * adds the platform's web client configuration and a throttled HTTP sender.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.WebClient;
using Qualara.SyncTool.Sync;
using CoreModuleInit = Qualara.Core.ModuleInit;
using ContractModuleInit = Qualara.Core.Contract.ModuleInit;

namespace Qualara.SyncTool.Common;

public static class ContainerFactory
{
	public static IAppContainer Create(string targetPlatform)
	{
		var appContainerBuilder = new AppContainerBuilder();
		new ContractModuleInit().RegisterComponents(appContainerBuilder);
		// The unqualified ModuleInit is the one from Qualara.SyncTool.Sync; the aliases keep the
		// core and contract modules apart from it.
		new ModuleInit().RegisterComponents(appContainerBuilder);
		new CoreModuleInit().RegisterComponents(appContainerBuilder);
		// Key-value configuration (app.config KeyValues section) is one shared instance.
		appContainerBuilder.RegisterInstance<Qualara.Core.Contract.Config.IKeyValueConfiguration>(Qualara.Core.Config.KeyValueConfiguration.Instance);
		new Qualara.Accounting.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Actors.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.ApplicationBuilder.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Catalogs.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Communication.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Core.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Dmr.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Financial.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Insights.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Inventory.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Media.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.PointOfSale.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Reports.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Scheduling.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.Security.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		new Qualara.WebShop.Web.ServiceClients.ModuleInit().RegisterComponents(appContainerBuilder);
		// Web clients resolved from this container get the configuration for targetPlatform;
		// another platform needs another call to Create.
		appContainerBuilder.RegisterInstance<WebClientConfiguration>(new SyncToolWebClientConfiguration(targetPlatform));
		// The concrete HttpSender is resolved from the container and wrapped, so code asking for
		// IHttpSender gets throttled sending.
		appContainerBuilder.RegisterFactory<IHttpSender>((IAppContainer it) => new ThrottledHttpSender(it.Resolve<HttpSender>()));
		return appContainerBuilder.Build();
	}
}
