/*
 * Runs a custom SQL query against an OLE DB source through ExportCustomSqlData and writes the
 * result to a file, with an optional FTP upload. Most options write directly into one
 * ExportCustomSqlOptions instance. The organizational unit goes into the shared session info. The
 * connection string and query are passed separately.
 */
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Actions.CustomSqlExportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ManyConsole;
using Model = Qualara.SyncTool.Common.Model;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class ExportCustomSqlCommand : BaseClasses.BaseMisaviaSyncCommand
{
    private string _oleDbConnectionString;
    private string _query;

    /// <summary>
    /// Created when the command is constructed, so the option callbacks can fill it before Run
    /// passes it on.
    /// </summary>
    private readonly ExportCustomSqlOptions _exportCustomSqlOptions = new();

    public ExportCustomSqlCommand() : base("ExportCustomSql", "Export product data (all products) and upload to ftp")
    {
        HasRequiredOption("oleDbConnectionString=", "OleDbConnectionString",
            x => _oleDbConnectionString = x);
        HasRequiredOption("query=", "Query",
            x => _query = x);
        HasRequiredOption("organizationalUnit=", "",
            x => Model.ActiveSessionInfo.OrganizationalUnit = x);
        HasRequiredOption("fileName=", "",
            x => _exportCustomSqlOptions.OutputFileName = x);
        HasOption("ftpHostName=", "",
            x => _exportCustomSqlOptions.FtpHost = x);
        HasOption("ftpUserName=", "",
            x => _exportCustomSqlOptions.FtpUserName = x);
        HasOption("ftpPassword=", "",
            x => _exportCustomSqlOptions.FtpPassword = x);
        HasOption("format=", "",
            x => _exportCustomSqlOptions.Format = x);
        HasOption("cultureName=", "",
            x => _exportCustomSqlOptions.CultureName = x);
    }

    public override int Run(string[] remainingArguments)
    {
        // ModelController carries the tenant, credentials, platform and organizational unit set by
        // the options.
        new ExportCustomSqlData(ModelController, _exportCustomSqlOptions, _oleDbConnectionString, _query).Run();

        return 0;
    }
}
