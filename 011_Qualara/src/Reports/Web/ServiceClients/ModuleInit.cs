/*
 * Registers the report-area web service clients with the app container. Each of the six client
 * classes is mapped under four keys: IWebClient of its async interface, the async interface
 * itself, IWebClient of its sync interface, and the sync interface. Callers can therefore resolve
 * a client by whichever of these they depend on. Dropping any one of the four lines for a client
 * makes that key unresolvable while the other three keep working.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Reports.Web.ServiceClients
{
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// The container calls this method once for this module; the four registrations per client
        /// are independent of one another, so their order does not matter.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // The LogicalPrinter client is registered both as an IWebClient wrapper type and as
            // its plain service interface, for async and sync use.
            registry.Register<IWebClient<ILogicalPrinterApiServiceAsyncClient>, LogicalPrinterApiServiceClient>();

            registry.Register<ILogicalPrinterApiServiceAsyncClient, LogicalPrinterApiServiceClient>();

            registry.Register<IWebClient<ILogicalPrinterApiServiceClient>, LogicalPrinterApiServiceClient>();

            registry.Register<ILogicalPrinterApiServiceClient, LogicalPrinterApiServiceClient>();


            // The same four-key pattern repeats for ReportApiServiceClient, as it must for any
            // client added here.
            registry.Register<IWebClient<IReportApiServiceAsyncClient>, ReportApiServiceClient>();

            registry.Register<IReportApiServiceAsyncClient, ReportApiServiceClient>();

            registry.Register<IWebClient<IReportApiServiceClient>, ReportApiServiceClient>();

            registry.Register<IReportApiServiceClient, ReportApiServiceClient>();


            registry.Register<IWebClient<IDbUserApiServiceAsyncClient>, DbUserApiServiceClient>();

            registry.Register<IDbUserApiServiceAsyncClient, DbUserApiServiceClient>();

            registry.Register<IWebClient<IDbUserApiServiceClient>, DbUserApiServiceClient>();

            registry.Register<IDbUserApiServiceClient, DbUserApiServiceClient>();


            registry.Register<IWebClient<IReportGenerationApiServiceAsyncClient>, ReportGenerationApiServiceClient>();

            registry.Register<IReportGenerationApiServiceAsyncClient, ReportGenerationApiServiceClient>();

            registry.Register<IWebClient<IReportGenerationApiServiceClient>, ReportGenerationApiServiceClient>();

            registry.Register<IReportGenerationApiServiceClient, ReportGenerationApiServiceClient>();


            // The ReportGenerationSupport client gets its own four keys, separate from the
            // ReportGeneration client registered just above.
            registry.Register<IWebClient<IReportGenerationSupportApiServiceAsyncClient>, ReportGenerationSupportApiServiceClient>();

            registry.Register<IReportGenerationSupportApiServiceAsyncClient, ReportGenerationSupportApiServiceClient>();

            registry.Register<IWebClient<IReportGenerationSupportApiServiceClient>, ReportGenerationSupportApiServiceClient>();

            registry.Register<IReportGenerationSupportApiServiceClient, ReportGenerationSupportApiServiceClient>();


            // ReportTagApiServiceClient is the last client registered, again under all four keys.
            registry.Register<IWebClient<IReportTagApiServiceAsyncClient>, ReportTagApiServiceClient>();

            registry.Register<IReportTagApiServiceAsyncClient, ReportTagApiServiceClient>();

            registry.Register<IWebClient<IReportTagApiServiceClient>, ReportTagApiServiceClient>();

            registry.Register<IReportTagApiServiceClient, ReportTagApiServiceClient>();


        }
    }
}
