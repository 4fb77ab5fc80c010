namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// dim_employee_norm: each employee's norm time from the task assignee options (Financial.TaskAssigneeOptions:
	/// UserId, DefaultMinutesPerDay, RemindAboutNotApprovedTimesheet, WorkLogOvertimeProductId), the default work shift
	/// as minutes after midnight, and the worklog product as the first hour product (the same pick as TaskWorklogsSync).
	/// Replaced whole. The work-shift table and its StartTime/EndTime columns are named after the TaskAssigneeOption
	/// entity (DefaultWorkShift) and not confirmed against a database.
	/// </summary>
	internal class EmployeeNormSync : SourceQuerySync
	{
		public override string EntityName => "dim_employee_norm";

		public EmployeeNormSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			Log("Querying employee norm time (full replace)...");
			var dt = Read(Staging(("employee_id", typeof(int)), ("default_minutes_per_day", typeof(int)), ("remind_unapproved", typeof(bool)),
					("standard_start_minutes", typeof(int)), ("standard_end_minutes", typeof(int)), ("worklog_product_id", typeof(int)),
					("overtime_product_id", typeof(int))), $@"
				SELECT o.UserId, o.DefaultMinutesPerDay, o.RemindAboutNotApprovedTimesheet,
					DATEDIFF(MINUTE, CAST('00:00' AS TIME), ws.StartTime),
					DATEDIFF(MINUTE, CAST('00:00' AS TIME), ws.EndTime),
					defhp.ProductId,
					o.WorkLogOvertimeProductId
				FROM {T("Financial", "TaskAssigneeOptions")} o
				LEFT JOIN {T("Financial", "TaskAssigneeOptionDefaultWorkShifts")} ws ON ws.Id = o.DefaultWorkShift_Id
				OUTER APPLY (
					SELECT TOP 1 hp.ProductId
					FROM {T("Financial", "TaskAssigneeHourProducts")} hp
					WHERE hp.TaskAssigneeOptionId = o.Id
					ORDER BY hp.Id
				) defhp");
			if (dt.Rows.Count == 0)
			{
				Log("No employee norm settings found.");
				return 0;
			}
			using var azure = OpenAzureSql();
			return BulkReplace(azure, dt, "dim_employee_norm");
		}
	}
}
