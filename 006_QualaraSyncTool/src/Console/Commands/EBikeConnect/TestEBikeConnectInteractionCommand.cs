using System.Security.Authentication;
using Qualara.Core.Contract.App;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Test;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.EBikeConnect;

/// <summary>
/// Runs the E-Bike connect test processor from its own container and waits for it synchronously.
/// </summary>
public class TestEBikeConnectInteractionCommand : ConsoleCommand
{
    public TestEBikeConnectInteractionCommand()
    {
        IsCommand("TestEBikeConnectInteraction", "Test E-Bike connect interaction");
    }

    public override int Run(string[] remainingArguments)
    {
        // The container is disposed when Run ends, after the processor has finished.
        using var appContainer = ContainerFactory.Create("");
        var service = appContainer.Resolve<TestEBikeConnectInteractionProcessor>();
        service.RunAsync().GetAwaiter().GetResult();
        return 0;
    }
}
