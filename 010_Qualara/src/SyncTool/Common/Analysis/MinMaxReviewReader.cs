/*
 * Loads the newest min/max run for a tenant together with its approved proposals, or returns null
 * when the tenant has no run. The first query takes the latest run by CreatedAt and reads its id,
 * as-of date and Parameters JSON. Winter months come from that JSON when present. The second
 * query, on the same open connection, reads only proposals with Decision = 1 for that run id.
 */
using System.Text.Json;
using Microsoft.Data.SqlClient;
using NLog;

namespace Qualara.SyncTool.Common.Analysis;

// Review läst ur MinMaxRuns/MinMaxProposals. Proposal-format JSON, ignorera okända
// fält — gamla och nya varianter samma väg.
public static class MinMaxReviewReader
{
    /// <summary>
    /// IncludeFields lets proposal JSON bind to public fields as well as properties.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new() { IncludeFields = true };

    public static async Task<MinMaxApproved?> LoadApprovedAsync(string connectionString, string tenant, CancellationToken cancellationToken)
    {
        await using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync(cancellationToken);

        int runId;
        DateTime asOf;
        HashSet<int> winterMonths;

        await using (var command = new SqlCommand(
            "SELECT TOP 1 Id, AsOf, Parameters FROM dbo.MinMaxRuns WHERE Tenant = @tenant "
            + "ORDER BY CreatedAt DESC", connection))
        {
            // Trimmed, so " acme " matches a stored "acme".
            command.Parameters.AddWithValue("@tenant", tenant.Trim());
            // Default used unless Parameters holds a WinterMonths array; "WinterMonths": null
            // keeps 9–2.
            winterMonths = new HashSet<int> { 9, 10, 11, 12, 1, 2 };
            await using var reader = await command.ExecuteReaderAsync(cancellationToken);
            if (!await reader.ReadAsync(cancellationToken))
            {
                return null;
            }

            runId = reader.GetInt32(0);
            asOf = reader.GetDateTime(1);

            using var parameters = JsonDocument.Parse(reader.GetString(2));
            if (parameters.RootElement.TryGetProperty("WinterMonths", out var winterElement)
                && winterElement.ValueKind == JsonValueKind.Array)
            {
                // Replaces the default set outright rather than merging; a non-numeric element
                // makes GetInt32 throw.
                winterMonths = winterElement.EnumerateArray().Select(it => it.GetInt32()).ToHashSet();
            }
        }

        var proposals = new List<MinMaxProposal>();

        await using (var command = new SqlCommand(
            "SELECT Proposal FROM dbo.MinMaxProposals WHERE RunId = @runId AND Decision = 1", connection))
        {
            command.Parameters.AddWithValue("@runId", runId);
            await using var reader = await command.ExecuteReaderAsync(cancellationToken);
            while (await reader.ReadAsync(cancellationToken))
            {
                var proposal = JsonSerializer.Deserialize<MinMaxProposal>(reader.GetString(0), Json);
                // A row whose Proposal is the JSON literal null deserializes to null and is
                // skipped.
                if (proposal is not null)
                {
                    proposals.Add(proposal);
                }
            }
        }

        return new MinMaxApproved(runId, asOf, winterMonths, proposals);
    }
}
