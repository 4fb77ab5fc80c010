namespace Qualara.SyncTool.Common.Session;

using Qualara.Core.Contract.Api.Response;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.CSharpExpressions;
using Qualara.SyncTool.Sync.BaseClasses;

/// <summary>
/// The authorisation decision for one signed-in context.
/// </summary>
public sealed record SyncToolAccess(bool IsAdministrator, bool AllowSetup);

/// <summary>
/// The shared source of truth for what a user may do. Validation and save are the same
/// decision viewed twice: <see cref="GetStepViolations"/> lists every violation of an item,
/// while <see cref="EnsureStepAllowed"/> turns them into an exception.
/// </summary>
public sealed class ActionAccessPolicy
{
    /// <summary>
    /// Only these two instances exist; the private constructor fixes the hosted flag per policy.
    /// </summary>
    public static readonly ActionAccessPolicy Desktop = new(isHosted: false);
    public static readonly ActionAccessPolicy Hosted = new(isHosted: true);

    private readonly bool _isHosted;

    private ActionAccessPolicy(bool isHosted)
    {
        _isHosted = isHosted;
    }

    /// <summary>
    /// Rules apply in order: administrator, then direct-database actions, then the hosted
    /// import-only rule.
    /// </summary>
    public bool IsActionAllowed(BaseAction action, SyncToolAccess access)
    {
        // Administrators are never restricted
        if (access.IsAdministrator)
            return true;

        // Actions that need direct database access are blocked for non-admin users
        if (action.RequiresDirectDatabaseAccess)
            return false;

        // In hosted/web environments, only import actions are permitted
        return !_isHosted || action.SupportImport;
    }

    /// <summary>
    /// Every way one item breaks the rules; empty for an administrator.
    /// </summary>
    public IReadOnlyList<string> GetStepViolations(StepSettings step, BaseAction? action, SyncToolAccess access, string? uploadRoot)
    {
        var violations = new List<string>();

        // Nothing is restricted for an administrator
        if (access.IsAdministrator)
            return violations;

        // An action the current user is not permitted to use
        if (action == null)
        {
            // Returns early because the remaining checks need the action; the step name is used
            // instead.
            violations.Add($"Unknown action '{step.ActionName}'.");
            return violations;
        }

        // Collects instead of returning, so the user sees every violation of the step at once.
        if (!IsActionAllowed(action, access))
            violations.Add($"Action '{action.ActionName}' is not available to this user.");

        // All of the remaining restrictions apply only to the hosted environment
        if (!_isHosted)
            return violations;

        if (step.SqlMode)
            violations.Add("SQL sources are not available to this user.");

        // A native provider that may open any file from the server
        if (step.FileMode && step.SupportsNativeProvider && !step.UseNativeFileProvider)
            violations.Add("OLE DB file reading is not available to this user; use the built-in reader.");

        // A work file outside the session's upload folder
        if (!string.IsNullOrWhiteSpace(step.FileName) &&
            !IsUnderRoot(step.FullPath ?? step.FileName, uploadRoot))
            violations.Add("The input file must be uploaded in this session.");

        // Arbitrary C# compiled into the process
        if (step.DestinationSourceMappings.Any(it => !string.IsNullOrEmpty(it.ColumnExpression)))
            violations.Add("Column expressions are not available to this user.");

        // Each mapping is checked separately, so every unsafe expression gets its own message
        // naming its column.
        foreach (var mapping in step.DestinationSourceMappings.Where(it => !string.IsNullOrWhiteSpace(it.CSharpExpression)))
        {
            var expressionIsSafe = CSharpCodeCompiler.IsSafeExpression(mapping.CSharpExpression!, out var unsafeReason);
            if (expressionIsSafe == false)
                violations.Add($"{mapping.DestinationColumn}: {unsafeReason}");
        }

        foreach (var parameter in step.Parameters)
        {
            AddParameterViolation(parameter, uploadRoot, violations);
        }

        return violations;
    }

    /// <summary>Violations in sync-level parameters.</summary>
    public IReadOnlyList<string> GetGlobalParameterViolations(IEnumerable<ParameterInfo> parameters, SyncToolAccess access, string? uploadRoot)
    {
        var violations = new List<string>();
        // Unlike steps, sync-level parameters carry no desktop restrictions at all.
        if (!_isHosted || access.IsAdministrator)
            return violations;

        foreach (var parameter in parameters)
        {
            AddParameterViolation(parameter, uploadRoot, violations);
        }

        return violations;
    }

    /// <summary>
    /// Throws an <see cref="UnauthorizedAccessException"/> listing every violation of this step.
    /// </summary>
    public void EnsureStepAllowed(StepSettings step, BaseAction? action, SyncToolAccess access, string? uploadRoot)
    {
        var violations = GetStepViolations(step, action, access, uploadRoot);
        // Messages are joined with a space, so each one ends in its own full stop.
        if (violations.Count > 0)
            throw new UnauthorizedAccessException(string.Join(" ", violations));
    }

    /// <summary>
    /// Adds a violation for a file parameter outside the upload folder or for a database
    /// connection parameter.
    /// </summary>
    private static void AddParameterViolation(ParameterInfo parameter, string? uploadRoot, List<string> violations)
    {
        switch (parameter.ParameterType)
        {
            case ParameterType.OpenFileDialog:
                if (!string.IsNullOrWhiteSpace(parameter.ParameterValue) &&
                    !IsUnderRoot(parameter.ParameterValue, uploadRoot))
                    violations.Add($"Parameter '{parameter.ParameterName}': the file must be uploaded in this session.");
                break;
            // Any non-blank connection value is refused, wherever it points.
            case ParameterType.DbConnectionDialog:
                if (!string.IsNullOrWhiteSpace(parameter.ParameterValue))
                    violations.Add($"Parameter '{parameter.ParameterName}': database connections are not available to this user.");
                break;
        }
    }

    private static bool IsUnderRoot(string path, string? root)
    {
        // With no upload root nothing counts as inside, so any named file becomes a violation.
        if (string.IsNullOrWhiteSpace(root))
            return false;

        try
        {
            var rootPath = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(rootPath, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            // A path that cannot be resolved is treated as outside the root and so reported as a
            // violation.
            return false;
        }
    }
}
