/*
 * Copies point-of-sale sales from the source database into the reporting tables: sale headers go
 * to fact_pos_sales, and their item lines and payments go to fact_pos_sale_lines and
 * fact_pos_payments. Sync picks the path from the stored watermark for EntityName. With no
 * watermark it walks month by month through SyncInChunks; otherwise it streams every changed
 * header in one query. In both paths the header upsert comes first, and its sale ids then drive
 * SyncLines. SyncLines re-reads items and payments from the source in batches of 1000 ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Qualara.Core.Common;
using Hangfire;
using Microsoft.Data.SqlClient;
using IDbConnection = System.Data.IDbConnection;

#nullable enable

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

// Full sync streams all years from 2010 in monthly chunks (OOM-safe).
// Incremental by updated_at/created_at watermark; lines and payments synced together with header.
internal class PosSaleSync : BasePowerBiSync
{
	/// <summary>
	/// First year the full sync reads. Sales created before 1 January of this year in UTC are never
	/// read by the chunked path.
	/// </summary>
	private const int StartYear = 2010;

	/// <summary>
	/// Used as the watermark key in StateManager and also as the header target table name.
	/// </summary>
	public override string EntityName => "fact_pos_sales";

	public PosSaleSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
	{
	}

	public override int Sync()
	{
		var lastSync = StateManager.GetLastSyncAt(EntityName);

		// DateTimeOffset.MinValue means no watermark is stored yet, so the whole history is loaded
		// instead of a delta.
		if (lastSync == DateTimeOffset.MinValue)
		{
			Log("POS sales — full sync, streaming in monthly chunks from 2010...");
			return SyncInChunks();
		}

		Log($"Querying POS sales (since {lastSync:yyyy-MM-dd HH:mm})...");

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(BuildHeaderSqlDelta(), sapera);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
		// The delta can span a long time after a gap, so the timeout is 600 seconds, matching the
		// chunk queries.
		cmd.CommandTimeout = 600;
		using var reader = cmd.ExecuteReader();
		// Returns 0 before any target connection is opened when nothing changed since the
		// watermark.
		if (!reader.HasRows) { Log("No changes."); return 0; }

		using var azure = OpenAzureSql();
		// Streams the reader straight into the upsert keyed on id. It also returns the header ids,
		// so that lines and payments are refreshed for exactly those sales.
		var (total, saleIds) = BulkUpsertFromReaderWithIds(
			azure, reader, BuildHeaderSchema(), "fact_pos_sales", "id");

		Log($"Upserted {total} POS sales — syncing lines for {saleIds.Count} sales...");
		SyncLines(azure, saleIds);
		return total;
	}

	private int SyncInChunks()
	{
		int total = 0;
		// Chunk boundaries are UTC midnights on the first of each month, starting at StartYear.
		var from  = new DateTimeOffset(StartYear, 1, 1, 0, 0, 0, TimeSpan.Zero);
		// The extra day keeps the current, still-open month in range. For example, on 15 March end
		// is 16 March, so the chunk from 1 March to 1 April runs, and then from becomes 1 April
		// and the loop stops.
		var end   = DateTimeOffset.UtcNow.AddDays(1);

		while (from < end)
		{
			// The SQL filter is CreatedAt >= @from AND CreatedAt < @to, so adjacent months share
			// no boundary and no sale is loaded twice.
			var to = from.AddMonths(1);
			if (from.Month == 1)
				Log($"  {from.Year}...");

			// A fresh table per month keeps memory to one month of headers at a time.
			var chunk = BuildHeaderSchema();
			// The source connection is disposed before the target connection opens, so only one is
			// held at a time.
			using (var sapera = OpenSapera())
			{
				using var cmd = new SqlCommand(BuildHeaderSqlChunk(), sapera);
				cmd.Parameters.Add("@from", SqlDbType.DateTimeOffset).Value = from;
				cmd.Parameters.Add("@to",   SqlDbType.DateTimeOffset).Value = to;
				cmd.CommandTimeout = 600;
				using var reader = cmd.ExecuteReader();
				LoadByOrdinal(chunk, reader);
			}

			// Months with no sales skip the target database entirely.
			if (chunk.Rows.Count > 0)
			{
				var ids = new List<int>(chunk.Rows.Count);
				foreach (System.Data.DataRow r in chunk.Rows)
					ids.Add((int)r[0]);

				using var azure = OpenAzureSql();
				BulkUpsert(azure, chunk, "fact_pos_sales", "id");
				SyncLines(azure, ids);

				total += chunk.Rows.Count;
				Log($"    pos-sales {from:yyyy-MM}: {chunk.Rows.Count} sales (total: {total:N0})");
			}

			// Advancing by the previous upper bound keeps the ranges contiguous.
			from = to;
		}

		return total;
	}

	private void SyncLines(SqlConnection azure, List<int> saleIds)
	{
		// Skips both source queries and both replacements when no headers were upserted.
		if (saleIds.Count == 0) return;

		// Items
		var items = BuildItems(saleIds);
		// Items are replaced per sale_id before payments. Each call gets only rows for the ids
		// just upserted.
		BulkReplaceLines(azure, items, "fact_pos_sale_lines", "sale_id");

		// Payments
		var payments = BuildPayments(saleIds);
		BulkReplaceLines(azure, payments, "fact_pos_payments", "sale_id");
	}

	private static DataTable BuildHeaderSchema()
	{
		return new DataTable
		{
			Columns =
			{
				{ "id",                 typeof(int)                  },
				{ "identifier",         typeof(string)               },
				{ "cash_register_id",   typeof(int)                  },
				{ "customer_actor_id",  typeof(int)                  },
				{ "operator_name",      typeof(string)               },
				{ "state",              typeof(string)               },
				{ "total",              typeof(decimal)              },
				{ "total_with_discount",typeof(decimal)              },
				{ "financial_date",     typeof(DateTime)             },
				{ "completed_at",       typeof(DateTimeOffset)       },
				{ "settlement_id",      typeof(int)                  },
				{ "created_at",         typeof(DateTimeOffset)       },
				{ "updated_at",         typeof(DateTimeOffset)       },
				{ "operator_id",        typeof(int)                  },
				{ "completed_date",     typeof(DateTime)             },
			}
		};
	}

	/// <summary>
	/// Column order must stay aligned with BuildHeaderSchema. completed_date converts CompletedAt
	/// to Central European time before taking the date, so a sale completed at 23:30 UTC in winter
	/// lands on the next day. OUTER APPLY with TOP 1 yields at most one settlement id per sale, and
	/// NULL when there is none, so the header row count stays one per sale.
	/// </summary>
	private string BuildHeaderSqlChunk() => $@"
		SELECT
			s.Id,
			s.Identifier,
			s.CashRegister_Id,
			sc.CustomerId,
			s.OperatorName,
			CASE s.State
				WHEN 0  THEN 'Unknown'           WHEN 1  THEN 'Draft'
				WHEN 2  THEN 'Parked'            WHEN 3  THEN 'Completed'
				WHEN 4  THEN 'Discarded'         WHEN 8  THEN 'InPayment'
				WHEN 10 THEN 'Reserved'          WHEN 11 THEN 'OnLoan'
				WHEN 12 THEN 'ConvertedToSalesOrder'
				WHEN 13 THEN 'ConvertedToInvoice'
				WHEN 14 THEN 'InComposition'
				ELSE CAST(s.State AS NVARCHAR(20))
			END,
			s.Total,
			s.TotalWithDiscount,
			{ServerDate("s.FinancialDate")},
			s.CompletedAt,
			ss.Settlement_Id,
			s.CreatedAt,
			s.UpdatedAt,
			s.OperatorId,
			CAST(s.CompletedAt AT TIME ZONE 'Central European Standard Time' AS DATE)
		FROM {T("PoS","Sales")} s
		JOIN {T("PoS","CashRegisters")} pcr ON pcr.Id = s.CashRegister_Id
		LEFT JOIN {T("PoS","SaleCustomers")} sc ON sc.Id = s.Id
		OUTER APPLY (
			SELECT TOP 1 ss2.Settlement_Id
			FROM {T("PoS","SettlementSales")} ss2
			WHERE ss2.Sale_Id = s.Id
		) ss
		WHERE s.CreatedAt >= @from AND s.CreatedAt < @to
		{OuFilter("pcr.OrganizationalUnitId")}";

	/// <summary>
	/// Same columns as the chunk query; only the filter differs. Using &gt;= on either timestamp
	/// re-reads rows stamped exactly at the watermark, which the upsert on id absorbs.
	/// </summary>
	private string BuildHeaderSqlDelta() => $@"
		SELECT
			s.Id,
			s.Identifier,
			s.CashRegister_Id,
			sc.CustomerId,
			s.OperatorName,
			CASE s.State
				WHEN 0  THEN 'Unknown'           WHEN 1  THEN 'Draft'
				WHEN 2  THEN 'Parked'            WHEN 3  THEN 'Completed'
				WHEN 4  THEN 'Discarded'         WHEN 8  THEN 'InPayment'
				WHEN 10 THEN 'Reserved'          WHEN 11 THEN 'OnLoan'
				WHEN 12 THEN 'ConvertedToSalesOrder'
				WHEN 13 THEN 'ConvertedToInvoice'
				WHEN 14 THEN 'InComposition'
				ELSE CAST(s.State AS NVARCHAR(20))
			END,
			s.Total,
			s.TotalWithDiscount,
			{ServerDate("s.FinancialDate")},
			s.CompletedAt,
			ss.Settlement_Id,
			s.CreatedAt,
			s.UpdatedAt,
			s.OperatorId,
			CAST(s.CompletedAt AT TIME ZONE 'Central European Standard Time' AS DATE)
		FROM {T("PoS","Sales")} s
		JOIN {T("PoS","CashRegisters")} pcr ON pcr.Id = s.CashRegister_Id
		LEFT JOIN {T("PoS","SaleCustomers")} sc ON sc.Id = s.Id
		OUTER APPLY (
			SELECT TOP 1 ss2.Settlement_Id
			FROM {T("PoS","SettlementSales")} ss2
			WHERE ss2.Sale_Id = s.Id
		) ss
		WHERE (s.UpdatedAt >= @lastSync OR s.CreatedAt >= @lastSync)
		{OuFilter("pcr.OrganizationalUnitId")}";

	/// <summary>
	/// Returns an empty but typed table for an empty id list, so callers can pass it on unchanged.
	/// </summary>
	private DataTable BuildItems(List<int> saleIds)
	{
		var dt = new DataTable();
		dt.Columns.Add("sale_id",           typeof(int));
		dt.Columns.Add("id",                typeof(int));
		dt.Columns.Add("product_id",        typeof(int));
		dt.Columns.Add("display_name",      typeof(string));
		dt.Columns.Add("quantity",          typeof(decimal));
		dt.Columns.Add("price",             typeof(decimal));
		dt.Columns.Add("discount_amount",   typeof(decimal));
		dt.Columns.Add("amount",            typeof(decimal));

		if (saleIds.Count == 0) return dt;

		using var sapera = OpenSapera();
		// Ids go into the IN list 1000 at a time. For 2500 ids the batches are 1000, 1000 and 500,
		// the last from GetRange(2000, Math.Min(1000, 500)).
		for (int i = 0; i < saleIds.Count; i += 1000)
		{
			var ids = string.Join(",", saleIds.GetRange(i, Math.Min(1000, saleIds.Count - i)));
			using var cmd = new SqlCommand($@"
				SELECT
					si.OwnerId,
					si.Id,
					si.ProductId,
					si.DisplayName,
					si.Quantity,
					si.Price,
					si.DiscountAmount,
					si.Amount
				FROM {T("PoS","SaleItems")} si
				WHERE si.OwnerId IN ({ids})", sapera);
			cmd.CommandTimeout = 300;
			using var r = cmd.ExecuteReader();
			while (r.Read())
			{
				// OwnerId and Id are read without null checks. Every other column maps SQL NULL to
				// DBNull.Value, and strings go through DbVal.
				dt.Rows.Add(
					r.GetInt32(0),
					r.GetInt32(1),
					r.IsDBNull(2)  ? DBNull.Value : r.GetInt32(2),
					DbVal(r.IsDBNull(3)  ? (string?)null : r.GetString(3)),
					r.IsDBNull(4)  ? DBNull.Value : r.GetDecimal(4),
					r.IsDBNull(5)  ? DBNull.Value : r.GetDecimal(5),
					r.IsDBNull(6)  ? DBNull.Value : r.GetDecimal(6),
					r.IsDBNull(7)  ? DBNull.Value : r.GetDecimal(7)
				);
			}
		}
		return dt;
	}

	/// <summary>
	/// Same batching and null handling as BuildItems, over the payment rows owned by each sale.
	/// </summary>
	private DataTable BuildPayments(List<int> saleIds)
	{
		var dt = new DataTable();
		dt.Columns.Add("sale_id",           typeof(int));
		dt.Columns.Add("id",                typeof(int));
		dt.Columns.Add("payment_option_id", typeof(int));
		dt.Columns.Add("display_name",      typeof(string));
		dt.Columns.Add("amount",            typeof(decimal));

		if (saleIds.Count == 0) return dt;

		using var sapera = OpenSapera();
		for (int i = 0; i < saleIds.Count; i += 1000)
		{
			var ids = string.Join(",", saleIds.GetRange(i, Math.Min(1000, saleIds.Count - i)));
			using var cmd = new SqlCommand($@"
				SELECT
					rsp.OwnerId,
					rsp.Id,
					rsp.PaymentOptionId,
					rsp.DisplayName,
					rsp.Amount
				FROM {T("PoS","RegularSalePayments")} rsp
				WHERE rsp.OwnerId IN ({ids})", sapera);
			cmd.CommandTimeout = 300;
			using var r = cmd.ExecuteReader();
			while (r.Read())
			{
				dt.Rows.Add(
					r.GetInt32(0),
					r.GetInt32(1),
					r.IsDBNull(2)  ? DBNull.Value : r.GetInt32(2),
					DbVal(r.IsDBNull(3)  ? (string?)null : r.GetString(3)),
					r.IsDBNull(4)  ? DBNull.Value : r.GetDecimal(4)
				);
			}
		}
		return dt;
	}
}
