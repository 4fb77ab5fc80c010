/*
 * Defines the users import step: its column names, its extra DeleteExistingGroups parameter, and a
 * run method that builds UsersImportOptions, fills them from the step settings and hands them to
 * UsersImport.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Actions.UsersImportAction;

public class UsersImportAction : BaseImportAction
{
    /// <summary>
    /// These column names double as the keys UsersImport uses when reading rows and recording field
    /// changes.
    /// </summary>
    public static string Name = "Name";
    public static string DisplayName = "DisplayName";
    public static string OrganizationalUnit = "OrganizationalUnit";
    public static string Email = "Email";
    public static string Pwd = "Pwd";
    public static string Group1 = "Group1";
    public static string Group2 = "Group2";
    public static string Group3 = "Group3";
    public static string DeleteExistingGroups = "DeleteExistingGroups";

    public UsersImportAction(ModelController modelController)
        : base(Name, modelController)
    {
    }

    public override string ActionName { get; } = "Users";

    public override string GetLocalizedActionName()
    {
        return Resource.Users;
    }

    /// <summary>
    /// Name alone identifies a user, matching UsersImport's GetSourceIdentifier and
    /// GetDestinationIdentifier.
    /// </summary>
    protected override List<string> GetIdentifierColumns() => new() { Name };

    /// <summary>
    /// Union drops any name the base already lists, and the result is sorted by name.
    /// </summary>
    protected override List<string> GetNonIdentifierColumns() =>
        base.GetNonIdentifierColumns()
            .Union([DisplayName, OrganizationalUnit, Pwd, Group1, Group2, Group3, Email])
            .OrderBy(n => n)
            .ToList();

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        // No ParameterType is given, unlike the Boolean parameters of the unzip step.
        parameters.Add(new ParameterInfo { ParameterName = DeleteExistingGroups, ParameterValue = "false" });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        var stepSettings = Model.Settings.ActiveStepSettings;

        var options = new UsersImportOptions(Model);
        var usersImport = new UsersImport(_modelController, options);
        // The options object is filled after UsersImport is built but before Process runs, which
        // works because the same instance was passed to UsersImport.
        UpdateOptionsFromParameters(stepSettings, options);
        usersImport.Process();
    }
}
