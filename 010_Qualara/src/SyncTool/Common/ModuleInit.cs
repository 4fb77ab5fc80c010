/*
 * Registers the SyncTool's components in the app container. The eBike connection info and the
 * client-session HTTP behavior are always registered. An ISqlSourceProvider is added only when the
 * OleDb worker executable is present; it is loaded by type name from WindowsHelperAssembly and
 * created through Activator.
 */
using Qualara.Core.Contract.App;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.DataProviders;
using System;

namespace Qualara.SyncTool.Common
{
    public class ModuleInit : IModuleRegistrar
    {
        public void RegisterComponents(IQualaraAppContainerRegistry container)
        {
            container.RegisterInstance<IEBikeConnectionInfo>(new EBikeConnectionInfo());
            container.RegisterMultiple<Qualara.Core.Contract.WebClient.Http.IHttpClientBehavior, ClientSessionClientBehavior>();
            if (!OleDbWorkerLocation.IsAvailable)
            {
                return;
            }
            var sqlSourceProviderType = WindowsHelperAssembly.GetType("Qualara.SyncTool.OleDbConnector.OleDbSourceProvider");
            // A missing type, or one that does not implement ISqlSourceProvider, is skipped
            // without an error.
            if (sqlSourceProviderType != null && Activator.CreateInstance(sqlSourceProviderType) is ISqlSourceProvider sqlSource)
            {
                container.RegisterInstance(sqlSource);
            }
        }
    }
}
