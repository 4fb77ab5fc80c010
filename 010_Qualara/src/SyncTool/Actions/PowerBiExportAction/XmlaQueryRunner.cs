using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.PowerBI.Api.Models;
using Qualara.SyncTool.Actions.PowerBiPublishAction;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>The rows of one DAX query, each as its column values in query order.</summary>
public sealed record DaxQueryResult(IReadOnlyList<string> Columns, IReadOnlyList<object?[]> Rows);

/// <summary>
/// Runs DAX against a published dataset for the Excel export. The ADOMD (XMLA) client is not available in this build,
/// so the queries go through the Power BI REST call executeQueries instead. That call cannot apply a row-level role
/// with CustomData, so a model with row-level security is refused rather than exported unfiltered.
/// </summary>
public sealed class XmlaQueryRunner : IDisposable
{
    private readonly PowerBiServiceClient _pbi;
    private readonly Guid _workspaceId;
    private readonly string _datasetId;

    private XmlaQueryRunner(PowerBiServiceClient pbi, Guid workspaceId, string datasetId)
    {
        _pbi = pbi;
        _workspaceId = workspaceId;
        _datasetId = datasetId;
    }

    public static XmlaQueryRunner Open(string tenantId, string clientId, string clientSecret, string workspaceName, string datasetName,
        string? role, string? customData)
    {
        if (role != null || customData != null)
        {
            throw new NotSupportedException(
                "The Excel export of a model with row-level security needs an XMLA connection with a role and CustomData, which this build does not have; export PDF or PowerPoint instead.");
        }

        var pbi = PowerBiServiceClient.Create(tenantId, clientId, clientSecret, CancellationToken.None);
        try
        {
            var workspace = pbi.FindWorkspace(workspaceName) ?? throw new InvalidOperationException($"Workspace '{workspaceName}' not found.");
            var dataset = pbi.Client.Datasets.GetDatasetsInGroup(workspace.Id).Value
                              .FirstOrDefault(it => string.Equals(it.Name, datasetName, StringComparison.OrdinalIgnoreCase))
                          ?? throw new InvalidOperationException($"Dataset '{datasetName}' not found in workspace '{workspaceName}'.");
            return new XmlaQueryRunner(pbi, workspace.Id, dataset.Id);
        }
        catch
        {
            pbi.Dispose();
            throw;
        }
    }

    /// <summary>Checks that the queries run as the Misavia user <paramref name="userId"/> (CUSTOMDATA() gives that id).</summary>
    public void VerifyIdentity(long userId)
    {
        var value = Query("EVALUATE ROW(\"user\", CUSTOMDATA())").Rows.FirstOrDefault()?.FirstOrDefault();
        if (!string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), userId.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal))
        {
            throw new InvalidOperationException($"The queries do not run as Misavia user {userId} (CUSTOMDATA() is '{value}').");
        }
    }

    public DaxQueryResult Query(string dax)
    {
        var response = _pbi.Client.Datasets.ExecuteQueriesInGroup(_workspaceId, _datasetId, new DatasetExecuteQueriesRequest
        {
            Queries = [new DatasetExecuteQueriesQuery(dax)],
            SerializerSettings = new DatasetExecuteQueriesSerializationSettings { IncludeNulls = true },
        });
        var rows = response.Results.FirstOrDefault()?.Tables.FirstOrDefault()?.Rows ?? [];
        var columns = rows.FirstOrDefault()?.Select(it => it.Key).ToList() ?? [];
        return new DaxQueryResult(columns, rows.Select(row => columns.Select(it => ToValue(row[it])).ToArray()).ToList());
    }

    /// <summary>A JSON cell as a plain value: numbers as decimal (double when out of range), text, true/false, or null.</summary>
    internal static object? ToValue(JsonNode? node)
    {
        if (node is not JsonValue value)
        {
            return node?.ToJsonString();
        }
        var element = value.GetValue<JsonElement>();
        return element.ValueKind switch
        {
            JsonValueKind.Number => element.TryGetDecimal(out var d) ? d : element.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.String => element.GetString(),
            _ => null,
        };
    }

    public void Dispose() => _pbi.Dispose();
}
