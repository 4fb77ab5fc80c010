/*
 * Reads the step's parameters, stops with one error when a connection string or the platform list
 * is empty, and otherwise ensures the contribution table exists on the target database, dropping
 * it first when DropAndRecreate is true. MarketPriceRunner then does the collection, receiving the
 * parsed settings plus callbacks for job messages, errors and heartbeats. Schema setup must finish
 * first, because the runner writes to that table on its own connections. The coverage summary is
 * read last.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.InternalMarketPriceAction
{
	/// <summary>
	/// Collects internal purchase spread from historical purchase invoice data, one
	/// <c>(EAN, shop)</c> contribution row at a time, into the target database.
	/// Averages, contributor counts and similar aggregates are derived downstream.
	/// </summary>
	public class InternalMarketPriceSyncAction : BaseAction
	{
		public InternalMarketPriceSyncAction(ModelController modelController) : base(modelController)
		{
			SupportExecute = true;
			RequiresDirectDatabaseAccess = true;
		}

		public override string ActionName => "Internal Market Price Sync";
		public override string GetLocalizedActionName() => ActionName;

		/// <summary>
		/// Appends six step parameters to the base list. The two connection strings start empty and
		/// are the only ones marked with SupportOverwrite false. The rest carry defaults that
		/// ProcessInternal parses.
		/// </summary>
		public override List<ParameterInfo> GetParameters()
		{
			var parameters = base.GetParameters();
			parameters.AddRange(new[]
			{
				new ParameterInfo { ParameterName = "SaperaConnectionString", ParameterValue = "", SupportOverwrite = false },
				new ParameterInfo { ParameterName = "AzureSqlConnectionString", ParameterValue = "", SupportOverwrite = false },
				new ParameterInfo { ParameterName = "Platforms", ParameterValue = "Prod02,Prod03,Prod05,Prod06" },
				new ParameterInfo { ParameterName = "MonthsBack", ParameterValue = "12" },
				new ParameterInfo { ParameterName = "ExcludeSuppliersLike", ParameterValue = "" },
				new ParameterInfo { ParameterName = "DropAndRecreate", ParameterValue = "false" },
			});
			return parameters;
		}

		protected override void ProcessInternal(CancellationToken cancellationToken)
		{
			base.ProcessInternal(cancellationToken);

			var s = Model.Settings.ActiveStepSettings;
			var saperaConnectionString = s.GetParameterValue("SaperaConnectionString");
			var azureConnectionString = s.GetParameterValue("AzureSqlConnectionString");
			// Split trims each entry and drops blank ones, so "A, ,B" gives two platforms, and an
			// empty or null value gives none.
			var platforms = Split(s.GetParameterValue("Platforms"));
			// Comma-separated T-SQL LIKE patterns matched against the supplier's
			// organization name; matching suppliers are left out of the collection.
			var excludeSuppliers = Split(s.GetParameterValue("ExcludeSuppliersLike"));
			var dropAndRecreate = s.GetBooleanParameterValue("DropAndRecreate");
			// Anything that is not a positive integer, such as "0", "-3" or "abc", leaves the
			// window at 12 months.
			var monthsBack = 12;
			if (int.TryParse(s.GetParameterValue("MonthsBack"), out var months) && months > 0)
			{ monthsBack = months; }
			// Every problem is gathered before returning, so one message names all of them. No
			// database is touched when any problem is found.
			var missing = new List<string>();
			if (string.IsNullOrWhiteSpace(saperaConnectionString)) { missing.Add("SaperaConnectionString is empty"); }
			if (string.IsNullOrWhiteSpace(azureConnectionString)) { missing.Add("AzureSqlConnectionString is empty"); }
			if (platforms.Count == 0) { missing.Add("Platforms is empty"); }
			if (missing.Count > 0)
			{
				var message = "Step did not run — no contributions were collected. " + string.Join(". ", missing) + ".";
				AddToJobResult(message);
				Model.Errors.Add(message);
				return;
			}

			using (var conn = new SqlConnection(azureConnectionString))
			{
				conn.Open();
				if (dropAndRecreate)
				{
					AddToJobResult("Dropping the contribution table...");
					MarketPriceSchema.DropAll(conn);
				}
				MarketPriceSchema.EnsureSchema(conn);
			}

			if (excludeSuppliers.Count > 0)
			{ AddToJobResult("Excluding suppliers matching: " + string.Join(", ", excludeSuppliers) + "."); }
			AddToJobResult($"Collecting purchases from the last {monthsBack} month(s) across {platforms.Count} platform(s)...");

			// Run throws if cancellation is requested between platforms or tenants. That exception
			// leaves this method, so neither the total nor the coverage summary is reported.
			var total = new MarketPriceRunner(
				saperaConnectionString,
				platforms,
				excludeSuppliers,
				monthsBack,
				message => AddToJobResult(message),
				message => Model.Errors.Add(message),
				() => WatchdogRunner.Heartbeat(Model.OpId)).Run(azureConnectionString, cancellationToken);

			AddToJobResult($"Done. {total:N0} contribution row(s) across all platforms.");
			ReportCoverage(azureConnectionString);
		}

		/// <summary>A quick headline so a run isn't opaque afterwards.</summary>
		private void ReportCoverage(string azureConnStr)
		{
			// Only SqlException is caught, so a failed summary query adds a message instead of
			// failing a step whose rows are already stored.
			try
			{
				using var conn = new SqlConnection(azureConnStr);
				conn.Open();
				// Each mkt_contribution row is one (platform, tenant_schema, ean) key, so
				// contributors counts shops per EAN. For example, an EAN bought in four tenants
				// counts in the total and in the 3+ bucket, but not in 5+ or 10+.
				using var cmd = new SqlCommand(@"
			WITH spread AS (SELECT ean, COUNT(*) AS contributors FROM mkt_contribution GROUP BY ean)
			SELECT
				(SELECT COUNT(*) FROM spread)                             AS ean_i_alt,
				(SELECT COUNT(*) FROM spread WHERE contributors >= 3)     AS mindst_3,
				(SELECT COUNT(*) FROM spread WHERE contributors >= 5)     AS mindst_5,
				(SELECT COUNT(*) FROM spread WHERE contributors >= 10)    AS mindst_10;", conn);
				cmd.CommandTimeout = 300;
				using var reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					AddToJobResult(
						$"EANs with contributions: {reader.GetInt32(0):N0} — " +
						$"with 3+ contributors: {reader.GetInt32(1):N0}, " +
						$"5+: {reader.GetInt32(2):N0}, 10+: {reader.GetInt32(3):N0}.");
				}
			}
			catch (SqlException e)
			{ AddToJobResult("Could not summarise coverage: " + e.Message); }
		}

		private static List<string> Split(string value)
		{
			return (value ?? "").Split(',').Select(it => it.Trim()).Where(it => it.Length > 0).ToList();
		}
	}
}
