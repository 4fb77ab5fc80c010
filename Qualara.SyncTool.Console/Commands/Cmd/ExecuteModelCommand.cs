/*
 * Builds a Model for a sync definition file and runs PerformAction on it, with an optional value
 * set name. -dryRun switches the model to compare-only.
 */
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.Cmd;

public class ExecuteModelCommand : ConsoleCommand
{
    private string _ssdFile;
    private string _valueSetName;
    private bool _dryRun;

    public ExecuteModelCommand()
    {
        IsCommand("ExecuteModel", "Executes a Misavia SyncToolDefinition file");
        HasRequiredOption("ssdFile=", "Misavia SyncToolDefinition File", s => { _ssdFile = s; });
        HasOption("valueSetName=", "Value set name", s => { _valueSetName = s; });
        // For a flag option the callback gets a non-null value when the flag is present, which is
        // what sets _dryRun.
        HasOption("dryRun", "Compare only — validate the whole definition WITHOUT writing to Misavia", s => { _dryRun = s != null; });
    }

    public override int Run(string[] remainingArguments)
    {
        // A missing file returns -1 before any Model is created.
        if (!File.Exists(_ssdFile))
        {
            System.Console.WriteLine($"ssdFile: {_ssdFile} not found");
            return -1;
        }

        var model = new Common.Model
        {
            SettingFile = _ssdFile,
            ForceCompareOnly = _dryRun // -dryRun → compare-only dry run (no writes)
        };

        if (_dryRun)
            System.Console.WriteLine("Dry run: compare only — no writes to Misavia.");

        model.PerformAction(_ssdFile, _valueSetName);
        // Returns 0 whenever PerformAction returns without throwing.
        return 0;
    }
}
