/*
 * Turns the organizational unit, file, FTP, format and culture options into a call to
 * ExportProductData, which does the export and the upload.
 */
using Qualara.SyncTool.Console.Commands.BaseClasses;
using ManyConsole;
using NLog;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class ExportProductDataCommand : BaseMisaviaSyncCommand
{
    private string _fileName;
    private string _ftpHostName;
    private string _ftpPassword;
    private string _ftpUserName;
    private string _format;
    private string _cultureName;

    public ExportProductDataCommand() : base("ExportProductData", "Export product data (all products) and upload to ftp")
    {
        HasRequiredOption("organizationalUnit=", "",
            x => Model.ActiveSessionInfo.OrganizationalUnit = x);
        HasRequiredOption("fileName=", "",
            x => _fileName = x);
        HasOption("ftpHostName=", "",
            x => _ftpHostName = x);
        HasOption("ftpUserName=", "",
            x => _ftpUserName = x);
        HasOption("ftpPassword=", "",
            x => _ftpPassword = x);
        HasOption("format=", "",
            x => _format = x);
        HasOption("cultureName=", "",
            x => _cultureName = x);
    }

    public override int Run(string[] remainingArguments)
    {
        // Format and culture left unset arrive as null, and ExportProductData replaces them with
        // its defaults. Returns 0 if Run does not throw.
        new ExportProductData(ModelController, _format, _cultureName, _fileName, _ftpHostName, _ftpUserName, _ftpPassword).Run();
        return 0;
    }
}
