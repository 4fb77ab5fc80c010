using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.BaseClasses;

/// <summary>
/// Base for the file-in → file-out utility steps that don't use
/// the generic import/database machinery: the step transforms a whole file on disk rather than
/// loading rows into a table.
///
/// Standard wiring it takes care of so each concrete action only supplies the per-file logic:
///  * it declares the standard 'InputFolder' / 'InputFileMask' / 'OutputFolder' / 'ProcessedFolder' /
///    'SucceedIfNoFiles' parameters and resolves them from the selected step settings;
///  * the per-file logic runs for each file in 'InputFolder' that matches the file mask;
///  * every emitted line (via the yielded strings, or the move to 'ProcessedFolder') is
///    routed through AddToJobResult so it is logged and stored in the job result.
///
/// The default 'DisableStep' is switched to 'false'.
/// </summary>
public abstract class BaseFileStepAction : BaseExecuteAction
{
    /// <summary>Input-file mask used when the 'InputFileMask' parameter isn't set, e.g. "*.xml".</summary>
    protected abstract string DefaultInputFileMask { get; }

    /// <summary>
    /// Processes a single input file, writing what it produces into <paramref name="outputFolder"/>.
    /// Return one line per emitted output file (or other summary) so it can be logged and stored
    /// in the job result. Returning an empty collection is fine.
    /// </summary>
    protected abstract IEnumerable<string> ProcessFile(string inputFile, string outputFolder, StepSettings settings, CancellationToken cancellationToken);

    /// <summary>Output folder used when the 'OutputFolder' parameter isn't set — "" writes to the input folder.</summary>
    protected virtual string DefaultOutputFolder => "";

    protected BaseFileStepAction(ModelController modelController) : base(modelController)
    {
    }

    /// <summary>
    /// Extends the base parameter list and sets the DisableStep default to "false".
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        parameters.First(p => p.ParameterName == "DisableStep").ParameterValue = "false";
        parameters.Add(new ParameterInfo { ParameterName = "InputFolder" });
        parameters.Add(new ParameterInfo { ParameterName = "InputFileMask", ParameterValue = DefaultInputFileMask });
        parameters.Add(new ParameterInfo { ParameterName = "OutputFolder", ParameterValue = DefaultOutputFolder });
        parameters.Add(new ParameterInfo { ParameterName = "ProcessedFolder" });
        parameters.Add(new ParameterInfo { ParameterName = "SucceedIfNoFiles", ParameterValue = "false", ParameterType = ParameterType.Boolean });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        // Uses the selected step settings, which ProcessInternal receives in place of the active
        // step that Process uses.
        var activeStepSettings = Model.Settings.GetSelectedStepSettings();

        var inputFolder = _modelController.SetParameters(activeStepSettings.GetParameterValue("InputFolder"));

        if (string.IsNullOrWhiteSpace(inputFolder))
        {
            throw new Exception("'InputFolder' must be set to the folder containing the input file(s).");
        }

        var fileMask = activeStepSettings.GetParameterValue("InputFileMask");

        if (string.IsNullOrWhiteSpace(fileMask))
        {
            fileMask = DefaultInputFileMask;
        }

        // An empty OutputFolder writes beside the input files; a relative value is resolved
        // against InputFolder.
        var outputFolder = ResolveFolder(inputFolder, activeStepSettings.GetParameterValue("OutputFolder"))
                           ?? inputFolder;

        var processedFolder = ResolveFolder(inputFolder, activeStepSettings.GetParameterValue("ProcessedFolder"));

        var files = InputFileSet.Resolve(inputFolder, fileMask);

        if (files.Count == 0)
        {
            if (!activeStepSettings.GetBooleanParameterValue("SucceedIfNoFiles"))
            {
                // Failing on no files is the default; set SucceedIfNoFiles to true to accept an
                // empty folder.
                throw new FileNotFoundException($"No file found in '{inputFolder}' matching '{fileMask}'.");
            }

            AddToJobResult($"No file found in '{inputFolder}' matching '{fileMask}' - nothing to do.");
            return;
        }

        foreach (var file in files)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Lines are logged as ProcessFile yields them, so output from a file that later throws
            // is already in the job result.
            foreach (var line in ProcessFile(file, outputFolder, activeStepSettings, cancellationToken))
            {
                AddToJobResult(line);
            }

            // Moved only after ProcessFile has been fully enumerated without exception; a failure
            // stops the loop and leaves that file and later ones in place.
            if (processedFolder != null)
            {
                AddToJobResult($"Moved '{file}' to '{InputFileSet.MoveToFolder(file, processedFolder)}'.");
            }
        }
    }

    private string ResolveFolder(string inputFolder, string parameterValue)
    {
        var value = _modelController.SetParameters(parameterValue);
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Rooted paths are used as given; relative ones are joined to the input folder.
        return Path.IsPathRooted(value) ? value : Path.Combine(inputFolder, value);
    }
}
