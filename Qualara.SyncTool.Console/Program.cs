using System.Text;
using ManyConsole;
using NLog;
using Qualara.Core.Config;

namespace Qualara.SyncTool.Console;

/// <summary>
/// Start of the SyncTool console: registers the code pages (Excel and CSV sources), logs through NLog.config, reads the
/// KeyValues section of the app.config (GatewayUrl with "{0}" for the target platform) and runs the command named
/// by the first argument.
/// </summary>
public static class Program
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static int Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Logger.Debug($"SyncTool console started; GatewayUrl {KeyValueConfiguration.Instance.Dictionary.GetValueOrDefault("GatewayUrl")}");
        try
        {
            var commands = ConsoleCommandDispatcher.FindCommandsInSameAssemblyAs(typeof(Program));
            return ConsoleCommandDispatcher.DispatchCommand(commands, args, System.Console.Out);
        }
        catch (Exception e)
        {
            Logger.Error(e, "Command failed");
            return 1;
        }
        finally
        {
            LogManager.Flush();
        }
    }
}
