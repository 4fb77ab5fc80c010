/*
 * Runs the internal health checks against one tenant schema and stores their findings in the
 * warehouse. Sync builds a HealthCheckRunner with fixed thresholds, stamps every finding with one
 * sync time, deletes the tenant's earlier rows and then appends the new ones. Check failures are
 * collected during the run and raised only after writing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using Qualara.SyncTool.Actions.InternalHealthCheckAction;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// hc_health_checks for this tenant: the checks of the internal health check (HealthCheckRunner, with its default
	/// thresholds) run against this tenant's schema only; the tenant's earlier findings are replaced by the new ones.
	/// </summary>
	internal class HealthCheckSync : SourceQuerySync
	{
		public override string EntityName => "hc_health_checks";

		public HealthCheckSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			var platform = Ctx.SaperaPlatform ?? throw new InvalidOperationException("SaperaPlatform is not set.");
			// The same name is both the schema checked and the tenant key of the delete; tenant id
			// 7 gives "Tenant_7".
			var schema = $"Tenant_{Ctx.SaperaTenantId}";
			Log($"Running health checks for {platform}/{schema}...");

			var errors = new List<string>();
			// Errors are collected rather than thrown, so the remaining checks still run.
			var runner = new HealthCheckRunner(Ctx.SaperaConnectionString, [platform], [], numberSeriesFreePct: "5", stockVsAccountingDiffPct: "10",
				stockAccountsOverride: new Dictionary<string, string>(), negCount: "1", negValue: "100", fifoPct: "5", fifoAbs: "2", actDays: "14",
				timeTrackerMonths: "1", timeTrackerOkCount: "10", log: Log, reportError: errors.Add);
			DataTable findings = runner.RunChecksForTenant(platform, schema, schema);
			var syncedAt = DateTimeOffset.UtcNow;
			foreach (DataRow row in findings.Rows)
			{
				row["synced_at"] = syncedAt;
			}

			using var azure = OpenAzureSql();
			// The delete matches the platform in lower case.
			using (var delete = new SqlCommand("DELETE FROM dbo.hc_health_checks WHERE platform = @platform AND tenant = @tenant", azure))
			{
				delete.Parameters.AddWithValue("@platform", platform.ToLowerInvariant());
				delete.Parameters.AddWithValue("@tenant", schema);
				delete.ExecuteNonQuery();
			}
			var count = BulkAppend(azure, findings, "dbo.hc_health_checks");
			if (errors.Count > 0)
			{
				// The findings are already written when this throws.
				throw new InvalidOperationException($"{count} finding(s) written, but {errors.Count} check(s) failed: {string.Join(" | ", errors)}");
			}
			return count;
		}
	}
}
