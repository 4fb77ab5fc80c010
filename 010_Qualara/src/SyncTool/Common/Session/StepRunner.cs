/*
 * Runs the model's configured steps, either the active step in a chosen mode or every enabled step
 * in order as a schedule would. Each entry point first checks the access policy through
 * EnsureAllowed, which reports violations as model errors, then sets the compare flag and start
 * time, builds and runs the source query where the model supports import, and hands over to the
 * model controller to perform the action. A step counts as failed when the model's error count
 * grew while it ran, unless that step ignores errors. Everything runs inside InRunCulture, so an
 * exception from a run is recorded as an error and reported as false rather than thrown.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;
using System.Globalization;

namespace Qualara.SyncTool.Common.Session;

public sealed class StepRunner
{
    /// <summary>
    /// da-DK uses a comma as decimal separator, so file text such as "12,50" parses as twelve and a
    /// half during a run.
    /// </summary>
    private static readonly CultureInfo RunCulture = CultureInfo.GetCultureInfo("da-DK");

    private readonly ModelController _modelController;

    private readonly ActionAccessPolicy _policy;

    private readonly SyncToolAccess _access;

    private readonly string _uploadRoot;

    public StepRunner(ModelController modelController, ActionAccessPolicy policy, SyncToolAccess access, string uploadRoot)
    {
        _modelController = modelController;
        _policy = policy;
        _access = access;
        _uploadRoot = uploadRoot;
    }

    private Model Model => _modelController.Model;

    /// <summary>Runs the active step, in the chosen mode.</summary>
    /// <returns>False when the step failed to run - a permission violation, or a step that records errors.</returns>
    public bool RunActiveStep(StepRunMode mode)
    {
        // A null active step makes the run return false without adding any error.
        StepSettings? step = Model.Settings.ActiveStepSettings;

        return InRunCulture(() =>
        {
            if (step is null || !EnsureAllowed([step]))
            {
                return false;
            }

            // Errors already present from earlier work are not held against this step; only growth
            // past this count is, see StepFailed.
            int errorCountBefore = Model.Errors.Count;

            switch (mode)
            {
                case StepRunMode.Compare:
                    Qualara.SyncTool.Common.Model.StartUpTime = DateTime.Now;
                    Model.OnlyCompare = true;

                    _modelController.ThrowIfFileModeAndInputFileDoesNotExists(out bool fileNotFound);
                    // A missing input file in file mode ends the compare as a success, without
                    // querying or performing the action.
                    if (fileNotFound)
                    {
                        return true;
                    }

                    if (ExecuteSourceQuery())
                    {
                        _modelController.PerformAction();
                    }
                    break;

                case StepRunMode.Update:
                    Qualara.SyncTool.Common.Model.StartUpTime = DateTime.Now;
                    Model.OnlyCompare = false;

                    // When the model does not support import, the action runs without a source
                    // query being built first.
                    if (!Model.SupportImport || ExecuteSourceQuery())
                    {
                        _modelController.PerformAction();
                    }
                    break;

                // Process leaves the start time and compare flag as they were and performs the
                // action directly.
                case StepRunMode.Process:
                    _modelController.PerformAction();
                    break;

                default:
                    // The exception this builds is caught by InRunCulture and recorded as an
                    // error.
                    throw ExhaustiveMatch.Failed(mode);
            }

            return !StepFailed(step, errorCountBefore);
        });
    }

    /// <summary>Runs every enabled step, in order, the way an automated schedule does.</summary>
    /// <returns>False when a step failed and is configured to stop the run.</returns>
    public bool RunEnabledSteps(bool compareOnly)
    {
        return InRunCulture(() =>
        {
            // All enabled steps are checked before any runs, so one violation stops the whole run
            // while every violation is still reported.
            if (!EnsureAllowed(Model.Settings.StepSettings.Where(it => it.Enabled)))
            {
                return false;
            }

            Model.OnlyCompare = compareOnly;
            Qualara.SyncTool.Common.Model.StartUpTime = DateTime.Now;

            // ToList takes a snapshot, so a step that changes the step list does not disturb this
            // loop.
            foreach (StepSettings step in Model.Settings.StepSettings.ToList())
            {
                // Cancellation is checked only between steps, and a cancelled run reports false.
                if (Model.TokenSource.IsCancellationRequested)
                {
                    return false;
                }

                if (!step.Enabled)
                {
                    string stepName = string.IsNullOrWhiteSpace(step.StepName) ? step.LocalizedActionName : step.StepName;
                    Model.Info(string.Format(Properties.Resource.StatusStepSkippedNotEnabled, stepName));
                    continue;
                }

                // ExecuteSourceQuery reads the active step, so both must be set before it is
                // called.
                Model.Settings.ActiveStepNo = Model.Settings.StepSettings.IndexOf(step);
                Model.Settings.ActiveStepSettings = step;

                int errorCountBefore = Model.Errors.Count;

                if (!Model.SupportImport || ExecuteSourceQuery())
                {
                    _modelController.PerformAction();
                }

                // A failing step stops the run and later steps do not run.
                if (StepFailed(step, errorCountBefore))
                {
                    return false;
                }
            }

            return true;
        });
    }

    /// <summary>Checks that the current configuration may run - results surface as errors.</summary>
    public bool EnsureAllowed(IEnumerable<StepSettings> steps)
    {
        // Global parameter violations come first, then each step's, prefixed with the step's full
        // action name as "name: violation"; a step whose action name is unknown hands the policy a
        // null action.
        List<string> violations =
        [
            .. _policy.GetGlobalParameterViolations(Model.Settings.GetParametersReadOnlySnapshotList(), _access, _uploadRoot),
            .. steps.SelectMany(it =>
                _policy.GetStepViolations(it, Model.Actions.GetValueOrDefault(it.ActionName), _access, _uploadRoot)
                    .Select(violation => it.FullActionName + ": " + violation))
        ];

        foreach (string violation in violations)
        {
            _modelController.AddError(violation);
        }

        return violations.Count == 0;
    }

    private bool StepFailed(StepSettings step, int errorCountBefore)
    {
        // Example: 2 errors before, 3 now and IgnoreErrors false means failed; with IgnoreErrors
        // true the run carries on.
        return Model.Errors.Count > errorCountBefore
            && !step.GetBooleanParameterValue("IgnoreErrors");
    }

    /// <summary>
    /// Runs under a fixed culture.
    ///
    /// A schedule this tool is started under otherwise runs in whatever culture the
    /// server happens to use, and these runs parse file contents - decimal numbers,
    /// prices, dates - with the current culture. The culture in place before the run
    /// is restored afterwards.
    /// </summary>
    private bool InRunCulture(Func<bool> run)
    {
        CultureInfo previousCulture = CultureInfo.CurrentCulture;
        CultureInfo previousUiCulture = CultureInfo.CurrentUICulture;

        CultureInfo.CurrentCulture = RunCulture;
        CultureInfo.CurrentUICulture = RunCulture;

        try
        {
            return run();
        }
        catch (Exception ex)
        {
            // Callers then see only false; RunEnabledSteps stops without running later steps.
            _modelController.AddError(ex);
            return false;
        }
        finally
        {
            CultureInfo.CurrentCulture = previousCulture;
            CultureInfo.CurrentUICulture = previousUiCulture;
        }
    }

    private bool ExecuteSourceQuery()
    {
        // Callers reach here only with an active step set: RunActiveStep checks it and
        // RunEnabledSteps assigns it.
        StepSettings step = Model.Settings.ActiveStepSettings!;

        _modelController.BuildRawInputSource(false);
        _modelController.BuildSourceQuery(step.PreviewCount);

        BaseAction? action = Model.SelectedAction;
        // Actions without a UI data table stop once the query is built; counting and executing it
        // are left out.
        if (action is null || !action.SupportUiDataTable)
        {
            return true;
        }

        // The total is reset before this source's count is added, so it reflects only the current
        // step.
        Model.ResetTotalCount();
        Model.AddTotalCount(_modelController.GetSourceCount());
        _modelController.ExecuteSourceQuery(false);

        return true;
    }
}
