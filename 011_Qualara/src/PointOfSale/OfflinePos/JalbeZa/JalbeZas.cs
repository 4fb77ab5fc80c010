/*
 * Assembles one application container from the core contract module's registrar and fifteen
 * service-client modules' registrars. It then adds a web client configuration whose base address
 * is the given gateway URL, and a key/value configuration that is always empty. Build runs every
 * registrar against one shared AppContainerBuilder, adds the two instances, and builds the
 * container last. Each call starts from a new builder.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Ai.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient;
using Qualara.Dmr.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Insights.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.Payments.Web.ServiceClients;
using Qualara.Reports.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

public static class JalbeZas
{
    /// <summary>Builds a container with every service client, addressed through the given gateway.</summary>
    public static IAppContainer Build(string gatewayUrl)
    {
        // The gateway URL is passed to ShadowGuard.Require before any builder exists, so if that
        // call throws, nothing is registered.
        ShadowGuard.Require(gatewayUrl);

        var builder = new AppContainerBuilder();
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(builder);
        new Qualara.Security.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Accounting.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Actors.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Inventory.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Financial.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.PointOfSale.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Scheduling.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Media.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Payments.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.ApplicationBuilder.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Communication.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Reports.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Insights.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Ai.Web.ServiceClients.ModuleInit().RegisterComponents(builder);
        new Qualara.Dmr.Web.ServiceClients.ModuleInit().RegisterComponents(builder);

        // Comes after every module registrar has run, and passes gatewayUrl unchanged as
        // BaseAddress, without trimming or combining it here.
        builder.RegisterInstance(new WebClientConfiguration { BaseAddress = gatewayUrl });

        // An empty key/value configuration, so clients that depend on one can still be resolved.
        builder.RegisterInstance<IKeyValueConfiguration>(new NoConfiguration());

        return builder.Build();
    }

    private sealed class NoConfiguration : IKeyValueConfiguration
    {
        /// <summary>
        /// Every NoConfiguration shares this one static dictionary, and Dictionary returns that
        /// same object each time, so it never holds any key.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> Empty = new Dictionary<string, string>();
        public IReadOnlyDictionary<string, string> Dictionary => Empty;
    }
}
