/*
 * Reads the approved min/max proposals for the session's tenant from the web database, picks each
 * proposal's winter or season values, and writes them through the product bulk client. Per-item
 * failures go to Model.Errors and a summary goes to the job result. The Set parameter can force
 * winter or season; otherwise today's month is checked against the approved winter months. A blank
 * connection string or tenant ends the run with an error, and an empty approval ends it with a
 * status message.
 */
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.Analysis;
using Qualara.SyncTool.Common.Bulk;
using Qualara.SyncTool.Sync.BaseClasses;
using SyncToolModel = Qualara.SyncTool.Common.ModelController;
using Resource = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.MinMaxSeasonSwitchAction;

/// <summary>
/// Writes the approved season/winter proposals (from minmax-review) into the min/max
/// fields through the product bulk endpoint.
/// </summary>
public class MinMaxSeasonSwitchAction : Qualara.SyncTool.Actions.BaseClasses.BaseAction
{
    /// <summary>
    /// The default is an empty string, which makes the action stop with the missing-parameter error
    /// until a value is supplied.
    /// </summary>
    public const string WebDatabaseConnectionString = "WebDatabaseConnectionString";

    /// <summary>Which set to write: "Auto" (winter in the approved winter months), "winter" or "season".</summary>
    public const string Set = "Set";

    public override string ActionName { get; } = "Min/max season switch";

    public MinMaxSeasonSwitchAction(SyncToolModel modelController) : base(modelController)
    {
        SupportExecute = true;
        RequiresDirectDatabaseAccess = true;
    }

    public override string GetLocalizedActionName()
        => Resource.ActionMinMaxSeasonSwitch;

    public override List<ParameterInfo> GetParameters()
    {
        List<ParameterInfo> parameters = base.GetParameters();
        parameters.AddRange(
        [
            new ParameterInfo
            {
                // "Auto" is also the value used when the parameter is null or unrecognized.
                ParameterName = Set,
                ParameterValue = "Auto",
                SortOrder = 1
            },
            new ParameterInfo
            {
                ParameterName = WebDatabaseConnectionString,
                ParameterValue = "",
                SupportOverwrite = false
            },
        ]);
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        // The base processing runs first, before any parameter is read.
        base.ProcessInternal(cancellationToken);

        var step = Model.Settings.ActiveStepSettings;
        string connection = step.GetParameterValue(WebDatabaseConnectionString);
        string tenant = Model.ActiveSessionInfo.Tenant;
        // A blank tenant reports the same error, which names only the connection-string parameter.
        if (string.IsNullOrWhiteSpace(connection) || string.IsNullOrWhiteSpace(tenant))
        {
            Model.Errors.Add(string.Format(Resource.ErrMinMaxSwitchMissingFormat, WebDatabaseConnectionString));
            return;
        }

        // Blocks on the async load, because ProcessInternal is synchronous.
        MinMaxApproved? approved = MinMaxReviewReader
            .LoadApprovedAsync(connection, tenant, cancellationToken)
            .GetAwaiter()
            .GetResult();
        if (approved == null || approved.Proposals.Count == 0)
        {
            AddToJobResult(Resource.StatusMinMaxSwitchNothing);
            return;
        }

        // Season switch: in the winter months write the winter fields, otherwise the season fields.
        bool winter = (step.GetParameterValue(Set) ?? "Auto").Trim().ToLowerInvariant() switch
        {
            "winter" or "vinter" => true,
            "season" or "sæson" => false,
            _ => approved.WinterMonths.Contains(DateTime.Today.Month), // Auto
        };

        // The Set value is trimmed and compared in lower case, so " Winter " counts as winter.
        // With "Auto" and winter months 12, 1 and 2, a run in January writes each proposal's
        // Winter values.
        List<MinMaxWrite> writes = approved.Proposals
            .Select(it => new MinMaxWrite(it.Item.OuId, it.Item.ProductId, it.Item.VariantId,
                winter ? it.Winter : it.Season))
            .ToList();

        var client = new ProductBulkClient(_modelController);
        // The catalog is loaded once and reused for every write. Writes it cannot match report
        // ErrMinMaxProductNotFound.
        var catalog = client.LoadCatalog();
        var results = MinMaxWriter.Write(client, catalog, writes, Resource.ErrMinMaxProductNotFound, cancellationToken);

        foreach ((MinMaxWrite write, string? error) in results.Where(it => it.Error != null))
            Model.Errors.Add($"{write.OuId}/{write.ProductId}{(write.VariantId is int v ? $"/{v}" : "")}: {error}");

        // Writes with a null Error count as successes and the others as failures, reported with
        // the approval's AsOf value.
        AddToJobResult(string.Format(
            Resource.StatusMinMaxSwitchDoneFormat,
            winter ? Resource.MinMaxSetWinter : Resource.MinMaxSetSeason,
            results.Count(it => it.Error == null),
            results.Count(it => it.Error != null),
            approved.AsOf));
    }
}
