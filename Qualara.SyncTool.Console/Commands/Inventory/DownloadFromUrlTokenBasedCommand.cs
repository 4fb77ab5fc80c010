/*
 * Downloads one file from a URL with a token, both given as required options.
 */
using Qualara.SyncTool.Actions.FtpDownloadAction;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class DownloadFromUrlTokenBasedCommand : ConsoleCommand
{
    private string _url;
    private string _token;
    public DownloadFromUrlTokenBasedCommand()
    {
        IsCommand("DownloadFromUrlTokenBased", "Download file from url");

        HasRequiredOption("url=", "", x => _url = x);
        HasRequiredOption("token=", "", x => _token = x);
    }

    public override int Run(string[] remainingArguments)
    {
        // Returns 0 once Run returns without throwing.
        new DownloadFromUrlTokenBased(_url, _token).Run();

        return 0;
    }
}
