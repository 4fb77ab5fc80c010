/*
 * Step action that splits an input CSV file (default mask *.csv, default output folder Split) into
 * smaller files through CsvSplitter. The row limit and header flag come from the step parameters,
 * and the result is a one-line summary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.SplitCsvAction;

/// <summary>
/// Splits big CSV files in the input folder into several smaller files (same format, same header)
/// so they can be imported one after the other.
/// </summary>
public class SplitCsvAction : BaseFileStepAction
{
    public override string ActionName { get; } = "SplitCsv";

    protected override string DefaultInputFileMask => "*.csv";
    protected override string DefaultOutputFolder => "Split";

    public SplitCsvAction(ModelController modelController) : base(modelController)
    {
    }

    public override string GetLocalizedActionName() => Properties.Resource.ActionSplitCsv;
    private const int DefaultRowsPerFile = 50000;

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        // Adds two parameters to the base ones: the row limit, which defaults to 50000, and a
        // Boolean header flag that defaults to true.
        parameters.Add(new ParameterInfo { ParameterName = "RowsPerFile", ParameterValue = DefaultRowsPerFile.ToString() });
        parameters.Add(new ParameterInfo { ParameterName = "HasHeaderRow", ParameterValue = "true", ParameterType = ParameterType.Boolean });
        return parameters;
    }

    protected override IEnumerable<string> ProcessFile(string inputFile, string outputFolder, StepSettings settings, System.Threading.CancellationToken cancellationToken)
    {
        // When the parameter gives no integer, 50000 is used. A value below 1 makes CsvSplitter
        // throw ArgumentOutOfRangeException.
        var rowsPerFile = settings.GetIntParameterValueOrNull("RowsPerFile") ?? DefaultRowsPerFile;
        // Only the text "false", in any case, turns off the header. Any other value, such as "0"
        // or "no", keeps the header repeated in every part.
        var firstRowIsHeader = !string.Equals(settings.GetParameterValue("HasHeaderRow"), "false", StringComparison.OrdinalIgnoreCase);
        var parts = CsvSplitter.Split(inputFile, outputFolder, rowsPerFile, firstRowIsHeader, cancellationToken);
        return [$"Split '{Path.GetFileName(inputFile)}' into {parts.Count} file(s) of at most {rowsPerFile} rows in '{outputFolder}'."];
    }
}
