namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// dim_employees: the users of the tenant (Security.Trustees with Kind 2, as UserOuAccessSync reads them). Deleted
	/// and disabled users are kept with their flags, since worklogs and sales still name them; upserted on employee_id.
	/// The user columns (Name, DisplayName, EMail, OrganizationalUnit_Id, IsDisabled, IsDeleted) follow the User entity
	/// of the Security client and the FK naming of the other Sapera tables; they are not confirmed against a database.
	/// </summary>
	internal class EmployeesSync : SourceQuerySync
	{
		public override string EntityName => "dim_employees";

		public EmployeesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			Log("Querying employees...");
			var dt = Read(Staging(("employee_id", typeof(int)), ("name", typeof(string)), ("display_name", typeof(string)), ("email", typeof(string)),
					("ou_id", typeof(int)), ("is_disabled", typeof(bool)), ("is_deleted", typeof(bool))), $@"
				SELECT t.Id, t.Name, t.DisplayName, t.EMail, t.OrganizationalUnit_Id,
					CAST(ISNULL(t.IsDisabled, 0) AS BIT), CAST(ISNULL(t.IsDeleted, 0) AS BIT)
				FROM {T("Security", "Trustees")} t
				WHERE t.Kind = 2");
			if (dt.Rows.Count == 0)
			{
				Log("No employees found.");
				return 0;
			}
			using var azure = OpenAzureSql();
			return BulkUpsert(azure, dt, "dim_employees", "employee_id");
		}
	}
}
