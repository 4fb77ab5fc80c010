/*
 * Runs the E-Bike connect test processor against connection settings read from the KeyValues
 * configuration. The container is created for an empty environment name and is disposed when Run
 * ends.
 */
using System.Security.Authentication;
using Qualara.Core.Config;
using Qualara.Core.Contract.App;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Test;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.EBikeConnect;

public class TestEBikeConnectInteractionCommand : ConsoleCommand
{
    public TestEBikeConnectInteractionCommand()
    {
        IsCommand("TestEBikeConnectInteraction", "Test E-Bike connect interaction");
    }

    public override int Run(string[] remainingArguments)
    {
        using var appContainer = ContainerFactory.Create("");
        // The connection comes from the KeyValues configuration here, as the E-Bike actions take it from their step.
        var connectionInfo = appContainer.Resolve<IEBikeConnectionInfo>();
        // A key missing from the configuration leaves the matching setting null, because
        // GetValueOrDefault returns null for it.
        var keyValues = KeyValueConfiguration.Instance.Dictionary;
        connectionInfo.Oauth2Endpoint = keyValues.GetValueOrDefault("EBikeConnectOauth2Endpoint");
        connectionInfo.ApiEndpoint = keyValues.GetValueOrDefault("EBikeConnectApiEndpoint");
        connectionInfo.ApiVersion = keyValues.GetValueOrDefault("EBikeConnectApiVersion");
        connectionInfo.ClientId = keyValues.GetValueOrDefault("EBikeConnectClientId");
        connectionInfo.ClientSecret = keyValues.GetValueOrDefault("EBikeConnectClientSecret");
        connectionInfo.RefreshToken = keyValues.GetValueOrDefault("EBikeConnectRefreshToken");
        // The processor is resolved only after the connection info has been filled.
        var service = appContainer.Resolve<TestEBikeConnectInteractionProcessor>();
        // Blocks until RunAsync finishes. An exception from it is rethrown here.
        service.RunAsync().GetAwaiter().GetResult();
        return 0;
    }
}
