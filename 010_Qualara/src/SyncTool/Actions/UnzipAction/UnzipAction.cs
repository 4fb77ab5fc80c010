/*
 * Runs the "Unzip" step: it declares the step's parameters with their defaults, reads them from
 * the selected step settings at run time and hands them to an IZipExtractor. Each line the
 * extractor yields is added to the job result as it arrives.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.UnzipAction;

/// <summary>
/// Extracts zip archives found in a source folder into a destination folder.
/// </summary>
public class UnzipAction : BaseExecuteAction
{
    private readonly IZipExtractor _zipExtractor;

    /// <summary>
    /// Production constructor, which uses the file-system ZipExtractor.
    /// </summary>
    public UnzipAction(ModelController modelController)
        : this(modelController, new ZipExtractor())
    {
    }

    /// <summary>
    /// Lets a caller supply its own extractor in place of ZipExtractor.
    /// </summary>
    internal UnzipAction(ModelController modelController, IZipExtractor zipExtractor)
        : base(modelController)
    {
        _zipExtractor = zipExtractor;
    }

    public override string ActionName { get; } = "Unzip";

    public override string GetLocalizedActionName()
    {
        return Resource.ActionUnzip;
    }

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        // First throws if the base list has no DisableStep entry; here the step defaults to not
        // disabled.
        parameters.First(p => p.ParameterName == "DisableStep").ParameterValue = "false";
        parameters.Add(new() { ParameterName = "SourceFolder" });
        parameters.Add(new() { ParameterName = "SourceFileMask", ParameterValue = "*.zip" });
        parameters.Add(new() { ParameterName = "DestinationFolder" });
        parameters.Add(new() { ParameterName = "OverwriteExisting", ParameterValue = "true", ParameterType = ParameterType.Boolean });
        parameters.Add(new() { ParameterName = "DeleteZipAfterExtract", ParameterValue = "false", ParameterType = ParameterType.Boolean });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        var stepSettings = Model.Settings.GetSelectedStepSettings();

        // Only the two folder values go through SetParameters; the file mask is used as typed.
        var sourceFolder = _modelController.SetParameters(stepSettings.GetParameterValue("SourceFolder"));
        if (string.IsNullOrWhiteSpace(sourceFolder))
        {
            throw new Exception("'SourceFolder' must be set to the folder containing the zip file(s).");
        }

        var fileMask = stepSettings.GetParameterValue("SourceFileMask");
        var destinationFolder = _modelController.SetParameters(stepSettings.GetParameterValue("DestinationFolder"));
        var overwriteExisting = stepSettings.GetBooleanParameterValue("OverwriteExisting");
        var deleteZipAfterExtract = stepSettings.GetBooleanParameterValue("DeleteZipAfterExtract");

        // With ZipExtractor the results are produced lazily, so the folder checks and the
        // extraction run inside the loop below, and lines for archives already handled are in the
        // job result before any later failure is thrown.
        var results = _zipExtractor.ExtractAll(sourceFolder,
            fileMask,
            destinationFolder,
            overwriteExisting,
            deleteZipAfterExtract);

        foreach (var line in results)
        {
            AddToJobResult(line);
        }
    }
}
