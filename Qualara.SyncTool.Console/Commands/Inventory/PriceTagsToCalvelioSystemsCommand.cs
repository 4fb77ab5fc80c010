/*
 * Collects the options for exporting price tags to Calvelio systems and passes them, with
 * ModelController, to PriceTagsToCalvelioSystem. The optional start date and the organizational
 * unit list get default handling here.
 */
using System;
using Qualara.SyncTool.Actions.PriceTagsToCalvelioSystems;
using Qualara.SyncTool.Console.Commands.BaseClasses;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class PriceTagsToCalvelioSystemsCommand : BaseMisaviaSyncCommand
{
    private string _fileName;
    private DateTimeOffset? _syncFromDate;
    private string _priceTypes;
    private string _organizationalUnits;
    private string _sftpHostName;
    private string _sftpUserName;
    private string _sftpPassword;

    public PriceTagsToCalvelioSystemsCommand() : base("PriceTagsToCalvelioSystems", "Synchronize from price labels to calvelio systems")
    {
        HasOption("fileName=", "",
            x => _fileName = x);
        // A value that does not parse, or that parses to DateTimeOffset.MinValue, leaves
        // _syncFromDate null.
        HasOption("syncFromDate=", "Exports all modifications after date",
            x =>
            {
                if (DateTimeOffset.TryParse(x, out var date))
                {
                    if (date != DateTimeOffset.MinValue)
                    {
                        _syncFromDate = date;
                    }
                }
            });
        HasOption("priceTypes=", "",
            x => _priceTypes = x);

        HasOption("sftpHostName=", "",
            x => _sftpHostName = x);
        HasOption("sftpUserName=", "",
            x => _sftpUserName = x);
        HasOption("sftpPassword=", "",
            x => _sftpPassword = x);
        HasOption("organizationalUnits=", "",
            x => _organizationalUnits = x);

        // Runs in the constructor, before any option is parsed. It only sets the starting value
        // "Default", which an organizationalUnits option given later replaces.
        _organizationalUnits ??= "Default";
    }

    public override int Run(string[] remainingArguments)
    {
        // Returns 0 once Run returns without throwing.
        new PriceTagsToCalvelioSystem(ModelController, _syncFromDate, _fileName, _sftpHostName, _sftpUserName, _sftpPassword, _organizationalUnits).Run();
        return 0;
    }
}
