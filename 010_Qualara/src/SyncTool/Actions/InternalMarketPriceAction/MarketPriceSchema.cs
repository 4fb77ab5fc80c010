using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalMarketPriceAction
{
	/// <summary>
	/// The target database's table for the internal market price: the per-shop
	/// contribution store. Aggregation over these rows is done downstream.
	/// </summary>
	internal static class MarketPriceSchema
	{
		/// <summary>
		/// The primary key allows one row per shop and EAN; a repeated EAN within one tenant would
		/// fail the bulk copy.
		/// </summary>
		private const string CreateContribution = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'mkt_contribution')
		CREATE TABLE mkt_contribution (
			platform       NVARCHAR(20)   NOT NULL,
			tenant_schema  NVARCHAR(50)   NOT NULL,
			ean            NVARCHAR(50)   NOT NULL,
			qty            DECIMAL(28,6)  NOT NULL,
			amount         DECIMAL(28,6)  NOT NULL,
			lines          INT            NOT NULL,
			updated_at     DATETIMEOFFSET NOT NULL,
			CONSTRAINT PK_mkt_contribution PRIMARY KEY (platform, tenant_schema, ean)
		);";

		/// <summary>
		/// Supports the per-EAN grouping used by the coverage summary and downstream aggregation
		/// without reading the whole table.
		/// </summary>
		private const string CreateContributionIndex = @"
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_mkt_contribution_ean')
			CREATE INDEX IX_mkt_contribution_ean ON mkt_contribution (ean)
				INCLUDE (platform, tenant_schema, qty, amount);";

		public static void EnsureSchema(SqlConnection conn)
		{
			// Both statements check for existence first, so running them on every execution is
			// harmless; the table must exist before its index.
			Execute(conn, CreateContribution);
			Execute(conn, CreateContributionIndex);
		}

		/// <summary>Full rebuild only — <see cref="MarketPriceRunner"/> itself only
		/// replaces the rows of the <c>(platform, tenant_schema)</c> pairs it processes.</summary>
		public static void DropAll(SqlConnection conn)
		{
			Execute(conn, "DROP TABLE IF EXISTS mkt_contribution;");
		}

		private static void Execute(SqlConnection conn, string sql)
		{
			using var cmd = new SqlCommand(sql, conn);
			cmd.CommandTimeout = 300;
			cmd.ExecuteNonQuery();
		}
	}
}
