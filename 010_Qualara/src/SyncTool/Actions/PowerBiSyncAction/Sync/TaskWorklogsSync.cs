
/*
 * Incrementally copies task worklogs that changed since the last recorded sync into
 * fact_task_worklogs. The sync state supplies a timestamp, and the query reads worklogs created or
 * updated at or after it. Each worklog is joined to its task, state, type, resolved hour product
 * and category, main sales order, job address and employee-level approval. The rows are then
 * upserted on id into Azure SQL. When no worklog qualifies, the method returns 0 without opening
 * the target connection.
 */
using Microsoft.Data.SqlClient;

using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
    class TaskWorklogsSync : BasePowerBiSync
    {
        public override string EntityName => "fact_task_worklogs";

        public TaskWorklogsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
        {
        }

        /// <summary>
        /// Returns BulkUpsert's count, or 0 when no worklog changed since lastSync.
        /// </summary>
        public override int Sync()
        {
            // ── Sync state ──
            DateTimeOffset lastSync = this.StateManager.GetLastSyncAt(this.EntityName);

            // ── Schema ──
            DataTable dt = new DataTable();
            // The 36 columns follow the SELECT list position for position, because the reader is
            // loaded into this table by LoadByOrdinal. Add or reorder columns in both places
            // together.
            dt.Columns.Add("id", typeof(int));
            dt.Columns.Add("task_id", typeof(int));
            dt.Columns.Add("employee_id", typeof(int));
            dt.Columns.Add("worklog_date", typeof(DateTime));
            dt.Columns.Add("time_spent_minutes", typeof(int));
            // time_spent_hours divides minutes by 60.0 and keeps four decimals: 90 minutes gives
            // 1.5000, 20 gives 0.3333.
            dt.Columns.Add("time_spent_hours", typeof(decimal));
            dt.Columns.Add("booked_minutes", typeof(int));
            dt.Columns.Add("is_booked", typeof(bool));
            dt.Columns.Add("start_time_minutes", typeof(int));
            dt.Columns.Add("end_time_minutes", typeof(int));
            // is_approved is true when the approval lookup found a row. Example: an employee has
            // approved requests up to the 10th and the 20th. A log on the 15th picks the 20th, a
            // log on the 5th picks the 10th, and a log after the 20th is unapproved. Both sides
            // are cut to dates, so a request whose UpTo is the log's own day covers it.
            dt.Columns.Add("is_approved", typeof(bool));
            dt.Columns.Add("approved_at", typeof(DateTimeOffset));
            dt.Columns.Add("approved_up_to", typeof(DateTime));
            dt.Columns.Add("ou_id", typeof(int));
            dt.Columns.Add("task_title", typeof(string));
            dt.Columns.Add("task_state_id", typeof(int));
            dt.Columns.Add("task_state", typeof(string));
            dt.Columns.Add("task_type_id", typeof(int));
            dt.Columns.Add("task_type", typeof(string));
            // The hour product is the worklog's own HourProductId, or else the lowest-Id hour
            // product on any TaskAssigneeOptions row for the same user. The name and category are
            // joined from whichever id wins, so both stay null when neither exists.
            dt.Columns.Add("hour_product_id", typeof(int));
            dt.Columns.Add("hour_product_name", typeof(string));
            dt.Columns.Add("hour_product_category_id", typeof(int));
            dt.Columns.Add("hour_product_category", typeof(string));
            // Each address part falls back separately: the task address's lowest-Id row first,
            // then the sales order's field. A partly filled task address can therefore mix with
            // order data.
            dt.Columns.Add("address_line", typeof(string));
            dt.Columns.Add("postal_code", typeof(string));
            dt.Columns.Add("postal_district", typeof(string));
            // The sales order is the task's IsMain reference, else its lowest-Id reference. All
            // order columns are null when the task has none.
            dt.Columns.Add("sales_order_id", typeof(int));
            dt.Columns.Add("order_identifier", typeof(string));
            dt.Columns.Add("order_subject", typeof(string));
            dt.Columns.Add("sales_order_type_id", typeof(int));
            dt.Columns.Add("customer_actor_id", typeof(int));
            dt.Columns.Add("description", typeof(string));
            dt.Columns.Add("created_at", typeof(DateTimeOffset));
            dt.Columns.Add("updated_at", typeof(DateTimeOffset));
            // order_date is passed through AT TIME ZONE 'Central European Standard Time' before
            // being cut to a date. It does not go through ServerDate like invoice_date and the
            // other date columns.
            dt.Columns.Add("order_date", typeof(DateTime));
            dt.Columns.Add("invoice_date", typeof(DateTime));

            // ── Source (main-DB read) ──
            string sql = $@"
			SELECT
				tw.Id,
				tw.Task_Id,
				tw.UserId,
				{ServerDate("tw.WorklogDate")}                      AS worklog_date,
				tw.TimeSpentMinutes,
				CAST(tw.TimeSpentMinutes / 60.0 AS DECIMAL(18,4))  AS time_spent_hours,
				tw.BookedMinutes,
				tw.IsBooked,
				tw.StartTimeInMinutes,
				tw.EndTimeInMinutes,
				CAST(CASE WHEN appr.approved_at IS NULL THEN 0 ELSE 1 END AS BIT) AS is_approved,
				appr.approved_at,
				{ServerDate("appr.up_to")}                         AS approved_up_to,
				ct.OrganizationalUnitId                            AS ou_id,
				ct.Title                                           AS task_title,
				ct.TaskStateId,
				ts.SystemName                                      AS task_state,
				ct.TaskTypeId,
				tt.DisplayName                                     AS task_type,
				COALESCE(tw.HourProductId, defhp.ProductId)        AS hour_product_id,
				hp.DisplayName                                     AS hour_product_name,
				hp.CategoryId                                      AS hour_product_category_id,
				hpc.DisplayName                                    AS hour_product_category,
				COALESCE(taddr.AddressLine1, so.Address_AddressLine1)       AS address_line,
				COALESCE(taddr.PostalCode, so.Address_PostalCode)           AS postal_code,
				COALESCE(taddr.PostalDistrict, so.Address_PostalDistrict)   AS postal_district,
				sotr.SalesOrderId,
				so.Identifier                                      AS order_identifier,
				so.Subject                                         AS order_subject,
				so.Type_Id                                         AS sales_order_type_id,
				so.Customer_ActorId                                AS customer_actor_id,
				tw.Description,
				tw.CreatedInfo_ModifiedAt                          AS created_at,
				tw.UpdatedInfo_ModifiedAt                          AS updated_at,
				CAST(so.CreatedInfo_ModifiedAt AT TIME ZONE 'Central European Standard Time' AS DATE) AS order_date,
				{ServerDate("so.InvoiceDate")}                     AS invoice_date
			FROM {T("Scheduling", "TaskWorklogs")} tw
			INNER JOIN {T("Scheduling", "CalendarTasks")} ct ON ct.Id = tw.Task_Id
			LEFT JOIN {T("Scheduling", "TaskStates")} ts ON ts.Id = ct.TaskStateId
			LEFT JOIN {T("Scheduling", "TaskTypes")} tt ON tt.Id = ct.TaskTypeId
			OUTER APPLY (
				SELECT TOP 1 r.SalesOrderId
				FROM {T("Financial", "SalesOrderTaskReferences")} r
				WHERE r.TaskId = tw.Task_Id
				ORDER BY r.IsMain DESC, r.Id
			) sotr
			LEFT JOIN {T("Financial", "SalesOrders")} so ON so.Id = sotr.SalesOrderId
			OUTER APPLY (
				-- Misavia approves time per EMPLOYEE up to a cutoff date ('Min dag'), never per worklog:
				-- MyDayApprovalRequests(UserId, UpTo, ApprovedInfo, DeleteInfo). A log therefore counts as
				-- approved when the employee has an approved, non-deleted request whose UpTo covers the
				-- log's date. We keep the EARLIEST such approval (MIN UpTo that still covers the day), so
				-- approved_at reflects when the day was actually signed off, not the newest request.
				SELECT TOP 1 r.ApprovedInfo_At AS approved_at, r.UpTo AS up_to
				FROM {T("Financial", "MyDayApprovalRequests")} r
				WHERE r.UserId = tw.UserId
					AND r.ApprovedInfo_At IS NOT NULL
					AND r.DeleteInfo_At IS NULL
					AND CAST(r.UpTo AS DATE) >= CAST(tw.WorklogDate AS DATE)
				ORDER BY r.UpTo, r.Id
			) appr
			OUTER APPLY (
				SELECT TOP 1 hp.ProductId
				FROM {T("Financial", "TaskAssigneeOptions")} tao
				INNER JOIN {T("Financial", "TaskAssigneeHourProducts")} hp ON hp.TaskAssigneeOptionId = tao.Id
				WHERE tao.UserId = tw.UserId
				ORDER BY hp.Id
			) defhp
			LEFT JOIN {T("Inventory", "Products")} hp ON hp.Id = COALESCE(tw.HourProductId, defhp.ProductId)
			LEFT JOIN {T("Inventory", "ProductCategories")} hpc ON hpc.Id = hp.CategoryId
			OUTER APPLY (
				-- The job address. A task CAN carry its own address (CalendarTaskAddresses is TPT: its Id
				-- IS the Addresses.Id), but that was unused at Bravevel — so the sales order address
				-- is the practical source and this only takes precedence when actually filled in.
				SELECT TOP 1 ad.AddressLine1, ad.PostalCode, ad.PostalDistrict
				FROM {T("Scheduling", "CalendarTaskAddresses")} cta
				INNER JOIN {T("Scheduling", "Addresses")} ad ON ad.Id = cta.Id
				WHERE cta.CalendarTaskId = tw.Task_Id
				ORDER BY cta.Id
			) taddr
			WHERE (tw.UpdatedInfo_ModifiedAt >= @lastSync OR tw.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("ct.OrganizationalUnitId")}";

            // The filter takes a worklog when either its update or its creation stamp is at or
            // after lastSync. The >= means a row stamped exactly at the boundary is read again;
            // the upsert on id then rewrites it rather than adding a second row.
            Log("Querying task worklogs (" + SinceText(lastSync) + ")...");

            using (SqlConnection sourceConn = this.OpenSapera())
            using (SqlCommand cmd = new SqlCommand(sql, sourceConn))
            {
                cmd.CommandTimeout = 600;
                // The parameter is typed DateTimeOffset, matching the type created_at and
                // updated_at are loaded as, so the offset in lastSync is kept in the comparison.
                cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // No changed worklogs means nothing to upsert, so the target is never opened
                    // and its rows stay as they are.
                    if (!reader.HasRows)
                    {
                        Log("No new worklogs.");
                        return 0;
                    }

                    LoadByOrdinal(dt, reader);
                }
            }

            Log($"Fetched {dt.Rows.Count} worklogs — upserting...");

            using var targetConn = this.OpenAzureSql();
            // BulkUpsert is keyed on the id column. A worklog read again after an edit updates its
            // existing row, while unchanged rows already in the table are left alone.
            int result = this.BulkUpsert(targetConn, dt, "fact_task_worklogs", "id");
            Log($"Upserted {result} worklogs.");
            return result;
        }
    }
}
