/*
 * For each platform, lists the tenant schemas in its financial database, runs one aggregate
 * purchase query per tenant, and replaces that tenant's rows in mkt_contribution inside a
 * transaction. Rows pass from Collect to Store in a DataTable. A connection failure skips a whole
 * platform and a SQL error skips one tenant; both are reported through the error callback.
 * Cancellation is checked before each platform and each tenant, and the heartbeat fires once per
 * tenant.
 */
using Qualara.SyncTool.OleDbConnector;
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.InternalMarketPriceAction
{
	/// <summary>
	/// Collects internal purchase spread for every platform and its <c>Tenant_%</c>
	/// schemas and lands it, one <c>(EAN, shop)</c> row, in <c>mkt_contribution</c>
	/// on the target database.
	/// </summary>
	internal class MarketPriceRunner
	{
		private readonly string _saperaConnectionString;
		private readonly IReadOnlyList<string> _platforms;
		private readonly IReadOnlyList<string> _excludeSuppliers;
		private readonly int _monthsBack;
		private readonly Action<string> _log;
		private readonly Action<string> _reportError;
		private readonly Action _heartbeat;

		public MarketPriceRunner(string saperaConnectionString, IReadOnlyList<string> platforms,
			IReadOnlyList<string> excludeSuppliers, int monthsBack, Action<string> log,
			Action<string> reportError, Action heartbeat)
		{
			_saperaConnectionString = saperaConnectionString;
			_platforms = platforms;
			_excludeSuppliers = excludeSuppliers;
			_monthsBack = monthsBack;
			_log = log;
			_reportError = reportError;
			_heartbeat = heartbeat;
		}

		/// <returns>Total contribution rows written across all platforms.</returns>
		public int Run(string azureConnectionString, CancellationToken ct)
		{
			var total = 0;
			foreach (var platform in _platforms)
			{
				ct.ThrowIfCancellationRequested();
				total += RunPlatform(platform, azureConnectionString, ct);
			}
			return total;
		}

		/// <summary>Runs the spread once per tenant schema, inside that platform's own
		/// financial database.</summary>
		private int RunPlatform(string platform, string azureConnectionString, CancellationToken ct)
		{
			// The federated connection string differs from the configured one only in its initial
			// catalog. Discovery and collection therefore run in the financial database and reach
			// the inventory and actors databases by three-part names on the same server.
			var adminDb = $"Qualara#{platform}#master#Financial";
			var federatedConnStr = new SqlConnectionStringBuilder(_saperaConnectionString)
				{ InitialCatalog = adminDb }.ConnectionString;

			List<string> schemas;
			using (var conn = new SqlConnection(federatedConnStr))
			{
				// Only SqlException from opening or listing is handled, which turns an unreachable
				// platform into zero rows while the remaining platforms still run.
				try
				{
					conn.Open();
					schemas = GetTenantSchemas(conn);
				}
				catch (SqlException e)
				{
					_reportError($"{platform}: cannot connect — {e.Message}");
					return 0;
				}
			}
			if (schemas.Count == 0)
			{
				_log($"{platform}: no tenant schemas with purchase invoices — skipping.");
				return 0;
			}
			_log($"{platform}: {schemas.Count} tenant(s).");

			var total = 0;
			foreach (var schema in schemas)
			{
				ct.ThrowIfCancellationRequested();
				_heartbeat();
				try
				{
					var staging = Collect(platform, schema, federatedConnStr);
					// An empty result skips Store, so that tenant's earlier rows in the target
					// table stay in place.
					if (staging.Rows.Count == 0) { continue; }
					total += Store(platform, schema, staging, azureConnectionString);
				}
				catch (SqlException e)
				{
					_reportError($"{platform}/{schema}: {e.Message}");
				}
			}
			_log($"{platform}: {total:N0} contribution row(s) written.");
			return total;
		}

		/// <summary>
		/// <c>Tenant_</c> schemas that hold a <c>PurchaseInvoiceItems</c> table.
		/// </summary>
		private List<string> GetTenantSchemas(SqlConnection conn)
		{
			var result = new List<string>();
			// The brackets make the underscore literal; a bare _ in LIKE matches any single
			// character.
			using var cmd = new SqlCommand(@"
			SELECT s.name FROM sys.schemas s
			WHERE s.name LIKE 'Tenant[_]%'
			  AND EXISTS (SELECT 1 FROM sys.objects o
			              WHERE o.schema_id = s.schema_id AND o.name = 'PurchaseInvoiceItems')
			ORDER BY s.name;", conn);
			cmd.CommandTimeout = 60;
			using var reader = cmd.ExecuteReader();
			while (reader.Read()) { result.Add(reader.GetString(0)); }
			return result;
		}

		/// <summary>
		/// Runs the spread query against one tenant schema, joining the platform's
		/// inventory and actors databases, and returns the rows as a staging table.
		/// </summary>
		private DataTable Collect(string platform, string schema, string connStr)
		{
			var inventoryDb = $"Qualara#{platform}#master#Inventory";
			var actorsDb = $"Qualara#{platform}#master#Actors";

			// Builds one OR clause and one parameter per pattern: two patterns give AND NOT (...
			// LIKE @x0 OR ... LIKE @x1). ISNULL makes a supplier with no organization row compare
			// as an empty name, so only patterns that match '', such as '%', exclude it.
			var supplierFilter = "";
			if (_excludeSuppliers.Count > 0)
			{
				var clauses = _excludeSuppliers.Select((_, i) => $"ISNULL(org.OrganizationName, '') LIKE @x{i}");
				supplierFilter = "AND NOT (" + string.Join(" OR ", clauses) + ")";
			}

			// Schema and database names are spliced in as bracketed identifiers, because SQL
			// parameters cannot name objects. Grouping by the trimmed GTIN merges " 123" and "123"
			// into one row, giving one row per EAN per tenant, as the target key requires.
			var innerSql = $@"
			SELECT
				LTRIM(RTRIM(p.GlobalTradeItemNumber)) AS ean,
				SUM(pil.Quantity)                     AS qty,
				SUM(pil.Amount)                       AS amount,
				COUNT(*)                              AS lines
			FROM [{schema}].PurchaseInvoiceItems pil
			JOIN [{schema}].PurchaseInvoices pi ON pi.Id = pil.PurchaseInvoiceId
			JOIN [{inventoryDb}].[{schema}].Products p ON p.Id = pil.InventoryItemData_ProductId
			LEFT JOIN [{actorsDb}].[{schema}].OrganizationFieldsets org ON org.Id = pi.Supplier_ActorId
			WHERE pi.InvoiceDate >= @from
			  AND pil.Quantity > 0
			  AND pil.Amount > 0
			  AND p.GlobalTradeItemNumber IS NOT NULL
			  AND LTRIM(RTRIM(p.GlobalTradeItemNumber)) <> ''
			  {supplierFilter}
			GROUP BY LTRIM(RTRIM(p.GlobalTradeItemNumber))
			HAVING SUM(pil.Quantity) > 0;";

			var staging = NewStaging();
			using var conn = new SqlConnection(connStr);
			conn.Open();
			using var cmd = new SqlCommand(innerSql, conn) { CommandTimeout = 600 };
			// The Date type drops the time, so with MonthsBack 12 every invoice dated on or after
			// the same calendar day a year ago is counted.
			cmd.Parameters.Add("@from", SqlDbType.Date).Value = DateTime.Today.AddMonths(-_monthsBack);
			for (var i = 0; i < _excludeSuppliers.Count; i++)
			{
				cmd.Parameters.Add($"@x{i}", SqlDbType.NVarChar, 200).Value = _excludeSuppliers[i];
			}
			using var reader = cmd.ExecuteReader();
			var now = DateTimeOffset.Now;
			while (reader.Read())
			{
				// Values go in NewStaging's column order and are read by position from the SELECT
				// list.
				staging.Rows.Add(platform, schema, reader.GetString(0), reader.GetDecimal(1), reader.GetDecimal(2), reader.GetInt32(3), now);
			}
			return staging;
		}

		/// <summary>Atomically replaces one tenant's contribution rows.</summary>
		private static int Store(string platform, string schema, DataTable staging, string azureConnectionString)
		{
			// The delete and the bulk insert share one transaction. If either throws, disposing
			// the uncommitted transaction rolls it back and the old rows survive.
			using var conn = new SqlConnection(azureConnectionString);
			conn.Open();
			using var tx = conn.BeginTransaction();
			using (var delete = new SqlCommand(
				"DELETE FROM mkt_contribution WHERE platform = @p AND tenant_schema = @s", conn, tx))
			{
				delete.CommandTimeout = 300;
				delete.Parameters.Add("@p", SqlDbType.NVarChar, 20).Value = platform;
				delete.Parameters.Add("@s", SqlDbType.NVarChar, 50).Value = schema;
				delete.ExecuteNonQuery();
			}
			// The bulk copy must be given the open transaction. Its mappings pair columns by name,
			// so the table's column order does not matter.
			using (var bulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, tx))
			{
				bulk.DestinationTableName = "mkt_contribution";
				bulk.BulkCopyTimeout = 600;
				foreach (DataColumn col in staging.Columns)
				{ bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName); }
				bulk.WriteToServer(staging);
			}
			tx.Commit();
			return staging.Rows.Count;
		}

		private static DataTable NewStaging()
		{
			return new DataTable
			{
				Columns =
				{
					{ "platform", typeof(string) },
					{ "tenant_schema", typeof(string) },
					{ "ean", typeof(string) },
					{ "qty", typeof(decimal) },
					{ "amount", typeof(decimal) },
					{ "lines", typeof(int) },
					{ "updated_at", typeof(DateTimeOffset) },
				}
			};
		}
	}
}
