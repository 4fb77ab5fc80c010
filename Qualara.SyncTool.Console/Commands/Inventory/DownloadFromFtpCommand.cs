/*
 * Copies the FTP host, user, password and file mask options into an ExportCustomSqlOptions and
 * starts DownloadFromFtp with them.
 */
using Qualara.SyncTool.Actions.FtpDownloadAction;
using Qualara.SyncTool.Sync.BaseClasses;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class DownloadFromFtpCommand : ConsoleCommand
{
    private string _ftpHostName;
    private string _ftpPassword;
    private string _ftpUserName;
    private string _pattern;

    public DownloadFromFtpCommand()
    {
        IsCommand("DownloadFromFtp", "Download file(s) from ftp host");

        HasRequiredOption("hostName=", "", x => _ftpHostName = x);
        HasRequiredOption("userName=", "", x => _ftpUserName = x);
        HasRequiredOption("password=", "", x => _ftpPassword = x);
        HasRequiredOption("pattern=", "", x => _pattern = x);
    }

    public override int Run(string[] remainingArguments)
    {
        // ExportCustomSqlOptions is used only to carry the FTP settings. The pattern option
        // becomes RemoteFileMask.
        new DownloadFromFtp(new ExportCustomSqlOptions
        {
            FtpHost = _ftpHostName,
            FtpUserName = _ftpUserName,
            FtpPassword = _ftpPassword,
            RemoteFileMask = _pattern
        }).Download();

        // Returns 0 once Download returns without throwing.
        return 0;
    }
}
