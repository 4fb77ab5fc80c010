#nullable enable

using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Outcome of one demo import run, for the chat log: the rows in the file, the columns
/// that were mapped, the action's own job result and any errors the model collected.
/// </summary>
public sealed record DemoImportResult(
    string ActionName,
    string CsvPath,
    int RowsInFile,
    bool Ok,
    string Summary,
    IReadOnlyList<string> Errors,
    IReadOnlyList<string> MappedColumns);

/// <summary>
/// Runs a CSV through a real import action by writing the same step state the app
/// writes, then calling the action's own <c>Process()</c>. The action resolves its
/// provider, converter, mapping and transaction logic off this step exactly as it does
/// from the wizard.
/// </summary>
public sealed class DemoImportRunner
{
    private readonly ModelController _modelController;

    public DemoImportRunner(ModelController modelController)
    {
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
    }

    private Model Model => _modelController.Model;

    public DemoImportResult RunImport(
        string actionName, string csvPath, IReadOnlyList<(string Name, string Value)> parameters)
    {
        if (Model.GetAction(actionName) is not BaseImportAction action)
        {
            return new DemoImportResult(actionName, csvPath, 0, false, "",
                [$"'{actionName}' is not a known import action."], Array.Empty<string>());
        }

        // The step the action reads from is built on the UI thread. JobResult is what the
        // action fills in afterwards and is the report.
        var mappedColumns = OnUi(() => BuildStep(action, actionName, csvPath, parameters));

        // Errors are cleared on the UI thread so the error list read after Process reflects only
        // this run.
        OnUi(() =>
        {
            Model.ClearErrorsAndWarnings();
            return 0;
        });
        // Reset so the summary is only what this Process call writes; test mode and compare-only
        // are turned off so the import really writes data.
        action.JobResult = string.Empty;
        action.IsTestMode = false;
        Model.OnlyCompare = false;

        try
        {
            // Process runs on the calling thread, not the UI thread, and uses the model's shared
            // cancellation token.
            action.Process(Model.CancellationToken);
        }
        catch (Exception ex)
        {
            // An exception becomes a model error, so Ok is false and the run still returns a
            // result instead of throwing.
            Model.AddError(ex.ToString(), null);
        }

        var errors = Model.Errors.ToList();
        var rows = CountDataRows(csvPath);
        return new DemoImportResult(actionName, csvPath, rows, errors.Count == 0,
            action.JobResult ?? "", errors, mappedColumns);
    }

    // MARK: - Building the step the action reads from

    // Applies defaults to the single step, configures the CSV file source, and maps the
    // CSV's native columns onto the destination names the action expects.
    private IReadOnlyList<string> BuildStep(
        BaseImportAction action, string actionName, string csvPath,
        IReadOnlyList<(string Name, string Value)> parameters)
    {
        // Parameter defaults and step setup may depend on the active session's token, so it is
        // scoped for the whole build; the null-forgiving operator means a run with no active
        // session throws here.
        using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo!.Token);

        var settings = Model.Settings;
        if (!StepSettings.ActionNamesLocalized.ContainsKey(actionName))
        {
            StepSettings.ActionNamesLocalized[actionName] = action.GetLocalizedActionName();
        }

        // A fresh step with a new Guid is appended and made active on every run, so earlier steps
        // are never reused or overwritten; repeated runs keep adding steps.
        var step = new StepSettings { Guid = Guid.NewGuid() };
        settings.StepSettings.Add(step);
        settings.ActiveStepNo = settings.StepSettings.IndexOf(step);
        settings.ActiveStepSettings = step;

        step.ActionName = actionName;
        step.StepName = $"Demodata: {Path.GetFileName(csvPath)}";
        step.FileName = csvPath;
        step.Delimiter = ";";
        step.FirstRowIsHeader = true;
        step.CharacterSet = "65001";               // UTF-8
        step.UseNativeFileProvider = true;

        // The raw input source must be built from the file settings above before the header is
        // read and before any mapping is built on it.
        _modelController.BuildRawInputSource(false);

        // One mapping per CSV column that both exists in the CSV and is one of the
        // action's columns. The demo data uses the destination names already, so every
        // matched column maps identity to itself.
        var actionColumns = new HashSet<string>(action.GetColumns(), StringComparer.OrdinalIgnoreCase);
        var header = ReadHeader(step);

        // Mappings are cleared first so the list holds exactly the columns matched in this file,
        // once each in header order.
        step.DestinationSourceMappings.Clear();
        var mapped = new List<string>();
        foreach (var column in header)
        {
            if (!actionColumns.Contains(column))
            {
                continue;
            }
            step.DestinationSourceMappings.Add(new DestinationSourceMapping(step)
            {
                DestinationColumn = column,
                SourceColumn = column,
                AllowUpdate = true,
            });
            mapped.Add(column);
        }

        _modelController.BuildDestinationSourceMapping();
        // The by-destination lookup is rebuilt after the mappings change; without it the action
        // would read the stale index.
        step.BuildDestinationSourceMappingByDestinationColumn();

        // Action defaults, so anything the user didn't set has a value.
        foreach (var def in action.GetParameters())
        {
            // Defaults are added only when the name is missing, so a parameter already on the step
            // keeps its value.
            if (!step.Parameters.Any(p => p.ParameterName == def.ParameterName))
            {
                step.Parameters.Add(new ParameterInfo
                {
                    ParameterName = def.ParameterName,
                    ParameterValue = def.ParameterValue,
                    ParameterType = def.ParameterType,
                    IsBasic = def.IsBasic,
                });
            }
        }

        // The user's parameter overrides, applied on top.
        foreach (var (name, value) in parameters)
        {
            // Name matching is case-sensitive here, unlike the column matching; an override with a
            // name the action doesn't define is still added as a new parameter.
            var existing = step.Parameters.FirstOrDefault(p => p.ParameterName == name);
            if (existing == null)
            {
                existing = new ParameterInfo { ParameterName = name };
                step.Parameters.Add(existing);
            }
            existing.ParameterValue = value;
        }

        _modelController.RaiseUiPropertyChangedEvents();
        return mapped;
    }

    private static IReadOnlyList<string> ReadHeader(StepSettings step)
    {
        using IFileDataSource source = FileDataSourceFactory.Create(step);
        return [.. source.GetColumns()];
    }

    /// <summary>Non-blank data rows; the header does not count.</summary>
    private static int CountDataRows(string csvPath)
    {
        try
        {
            var lines = File.ReadAllLines(csvPath);
            // Blank lines are skipped and one line is taken off for the header; for example 11
            // non-blank lines give 10, and an empty file gives 0, not -1.
            return Math.Max(0, lines.Count(l => !string.IsNullOrWhiteSpace(l)) - 1);
        }
        catch
        {
            // An unreadable file reports 0 rows rather than failing the whole result.
            return 0;
        }
    }

    /// <summary>
    /// Blocks the caller until the UI thread has run the function.
    /// </summary>
    private static T OnUi<T>(Func<T> func) => UiBridge.OnUIAsync(func).GetAwaiter().GetResult();
}
