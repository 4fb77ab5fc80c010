
/*
 * Copies every calendar task that passes the OU filter from the main database into fact_tasks as a
 * full replace. One query flattens each task with its type, state, priority, schedule dates, first
 * assignee and assignee count, main sales order and job address. The rows are loaded into a
 * DataTable whose columns mirror the SELECT list, and then bulk-replaced on Azure SQL. An empty
 * source result returns 0 before the target is opened, so the table keeps its previous contents.
 */
using Microsoft.Data.SqlClient;

using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
    class TaskSync : BasePowerBiSync
    {
        public override string EntityName => "fact_tasks";

        public TaskSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
        {
        }

        public override int Sync()
        {
            // ── Schema ──
            DataTable dt = new DataTable();
            // The 37 columns follow the SELECT list position for position, and the reader goes to
            // LoadByOrdinal with this table. A column added or moved here needs the same change in
            // the query.
            dt.Columns.Add("id", typeof(int));
            dt.Columns.Add("ou_id", typeof(int));
            dt.Columns.Add("task_type_id", typeof(int));
            dt.Columns.Add("task_type", typeof(string));
            dt.Columns.Add("task_state_id", typeof(int));
            dt.Columns.Add("task_state", typeof(string));
            dt.Columns.Add("task_state_system_name", typeof(string));
            // The column is a byte because the query casts TaskStateKind to TINYINT.
            dt.Columns.Add("state_kind", typeof(byte));
            dt.Columns.Add("task_priority_id", typeof(int));
            dt.Columns.Add("task_priority", typeof(string));
            dt.Columns.Add("title", typeof(string));
            dt.Columns.Add("headline", typeof(string));
            dt.Columns.Add("reference", typeof(string));
            dt.Columns.Add("start_date", typeof(DateTime));
            dt.Columns.Add("end_date", typeof(DateTime));
            // due_date is the schedule's ToDate, or FromDate when ToDate is null. The LEFT JOIN
            // leaves all three dates null for a task without a schedule.
            dt.Columns.Add("due_date", typeof(DateTime));
            dt.Columns.Add("is_all_day", typeof(bool));
            dt.Columns.Add("is_floating", typeof(bool));
            dt.Columns.Add("is_blocked", typeof(bool));
            dt.Columns.Add("in_progress_at", typeof(DateTimeOffset));
            dt.Columns.Add("completed_at", typeof(DateTimeOffset));
            dt.Columns.Add("completed_date", typeof(DateTime));
            // The assignee is the UserId of the earliest assignee row by CreatedAt, then lowest
            // Id. assignee_count counts every assignee row and is 0, not null, for an unassigned
            // task.
            dt.Columns.Add("assignee_employee_id", typeof(int));
            dt.Columns.Add("assignee_count", typeof(int));
            dt.Columns.Add("created_by", typeof(int));
            dt.Columns.Add("created_at", typeof(DateTimeOffset));
            dt.Columns.Add("created_date", typeof(DateTime));
            dt.Columns.Add("related_entity_type", typeof(string));
            dt.Columns.Add("related_entity_id", typeof(int));
            dt.Columns.Add("related_entity_identifier", typeof(string));
            // The sales order comes from the task's IsMain reference, or the lowest-Id reference
            // when none is main. The order columns stay null for a task with no reference.
            dt.Columns.Add("sales_order_id", typeof(int));
            dt.Columns.Add("order_identifier", typeof(string));
            dt.Columns.Add("sales_order_type_id", typeof(int));
            dt.Columns.Add("customer_actor_id", typeof(int));
            // Each address part falls back on its own. A task address with AddressLine1 but no
            // PostalCode yields the task's line with the order's postal code. The task address
            // used is the lowest-Id CalendarTaskAddresses row.
            dt.Columns.Add("address_line", typeof(string));
            dt.Columns.Add("postal_code", typeof(string));
            dt.Columns.Add("postal_district", typeof(string));

            // Task state display name: the da-DK resource first, then any other, falling back to the state's system name.
            // ── Source (main-DB read) ──
            string sql = $@"
			SELECT
				ct.Id,
				ct.OrganizationalUnitId,
				ct.TaskTypeId,
				tt.DisplayName,
				ct.TaskStateId,
				COALESCE(tsr.DisplayName, ts.SystemName),
				ts.SystemName,
				CAST(ts.TaskStateKind AS TINYINT),
				ct.TaskPriorityId,
				tp.SystemName,
				ct.Title,
				ct.Headline,
				ct.Reference,
				{ServerDate("sch.FromDate")},
				{ServerDate("sch.ToDate")},
				{ServerDate("COALESCE(sch.ToDate, sch.FromDate)")},
				sch.IsAllDay,
				ct.IsFloating,
				ct.IsBlocked,
				ct.InProgressAt,
				ct.CompletedAt,
				{ServerDate("ct.CompletedAt")},
				asg.UserId,
				ISNULL(asgc.assignee_count, 0),
				ct.CreatedBy,
				ct.CreatedAt,
				{ServerDate("ct.CreatedAt")},
				ct.RelatedEntity_EntityType,
				ct.RelatedEntity_EntityId,
				ct.RelatedEntity_EntityIdentifier,
				sotr.SalesOrderId,
				so.Identifier,
				so.Type_Id,
				so.Customer_ActorId,
				COALESCE(taddr.AddressLine1, so.Address_AddressLine1),
				COALESCE(taddr.PostalCode, so.Address_PostalCode),
				COALESCE(taddr.PostalDistrict, so.Address_PostalDistrict)
			FROM {T("Scheduling", "CalendarTasks")} ct
			LEFT JOIN {T("Scheduling", "TaskTypes")} tt ON tt.Id = ct.TaskTypeId
			LEFT JOIN {T("Scheduling", "TaskStates")} ts ON ts.Id = ct.TaskStateId
			OUTER APPLY (
				SELECT TOP 1 r.DisplayName
				FROM {T("Scheduling", "TaskStateEntityResources")} r
				WHERE r.OwnerId = ct.TaskStateId
				ORDER BY CASE WHEN r.CultureName = 'da-DK' THEN 0 ELSE 1 END, r.Id
			) tsr
			LEFT JOIN {T("Scheduling", "TaskPriorities")} tp ON tp.Id = ct.TaskPriorityId
			LEFT JOIN {T("Scheduling", "CalendarItemSchedules")} sch ON sch.Id = ct.Schedule_Id
			OUTER APPLY (
				SELECT TOP 1 a.UserId
				FROM {T("Scheduling", "CalendarTaskAssignees")} a
				WHERE a.CalendarTaskEntity_Id = ct.Id
				ORDER BY a.CreatedAt, a.Id
			) asg
			OUTER APPLY (
				SELECT COUNT(*) AS assignee_count
				FROM {T("Scheduling", "CalendarTaskAssignees")} a2
				WHERE a2.CalendarTaskEntity_Id = ct.Id
			) asgc
			OUTER APPLY (
				SELECT TOP 1 r.SalesOrderId
				FROM {T("Financial", "SalesOrderTaskReferences")} r
				WHERE r.TaskId = ct.Id
				ORDER BY r.IsMain DESC, r.Id
			) sotr
			LEFT JOIN {T("Financial", "SalesOrders")} so ON so.Id = sotr.SalesOrderId
			OUTER APPLY (
				-- The job address. CalendarTaskAddresses is TPT — its Id IS the Addresses.Id. The task's
				-- own address wins when present; otherwise the sales order's address is used (task
				-- addresses were unused at Bravevel, so in practice the order address is what shows).
				SELECT TOP 1 ad.AddressLine1, ad.PostalCode, ad.PostalDistrict
				FROM {T("Scheduling", "CalendarTaskAddresses")} cta
				INNER JOIN {T("Scheduling", "Addresses")} ad ON ad.Id = cta.Id
				WHERE cta.CalendarTaskId = ct.Id
				ORDER BY cta.Id
			) taddr
			WHERE 1 = 1
			{OuFilter("ct.OrganizationalUnitId")}";

            // The query's WHERE 1 = 1 gives the interpolated OuFilter fragment a complete
            // condition to follow.
            Log("Querying tasks (full replace)...");

            using (SqlConnection sourceConn = this.OpenSapera())
            using (SqlCommand cmd = new SqlCommand(sql, sourceConn))
            {
                // Allows ten minutes, twice the subscription forecast's timeout, for the wide
                // multi-apply task query.
                cmd.CommandTimeout = 600;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // Returning here skips BulkReplace, so zero source tasks leaves the existing
                    // fact_tasks rows in place. UserOuAccessSync differs: it replaces even when
                    // empty.
                    if (!reader.HasRows)
                    {
                        Log("No tasks found.");
                        return 0;
                    }

                    LoadByOrdinal(dt, reader);
                }
            }

            Log($"Fetched {dt.Rows.Count} tasks — replacing...");

            using var targetConn = this.OpenAzureSql();
            // The count returned by BulkReplace is both logged and returned as this sync's result.
            int result = this.BulkReplace(targetConn, dt, "fact_tasks");
            Log($"Replaced with {result} tasks.");
            return result;
        }
    }
}
