namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// dim_cash_registers: the PoS cash registers of the accessible organisational units (PoS.CashRegisters: Id,
	/// DisplayName, OrganizationalUnitId, IsEnabled — the columns of the CashRegister entity). Upserted on id, so a
	/// register that disappears keeps its last row (sales still point at it).
	/// </summary>
	internal class CashRegistersSync : SourceQuerySync
	{
		public override string EntityName => "dim_cash_registers";

		public CashRegistersSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			Log("Querying cash registers...");
			var dt = Read(Staging(("id", typeof(int)), ("display_name", typeof(string)), ("ou_id", typeof(int)), ("is_enabled", typeof(bool))), $@"
				SELECT pcr.Id, ISNULL(pcr.DisplayName, ''), pcr.OrganizationalUnitId, pcr.IsEnabled
				FROM {T("PoS", "CashRegisters")} pcr
				WHERE 1 = 1 {OuFilter("pcr.OrganizationalUnitId")}");
			if (dt.Rows.Count == 0)
			{
				Log("No cash registers found.");
				return 0;
			}
			using var azure = OpenAzureSql();
			return BulkUpsert(azure, dt, "dim_cash_registers", "id");
		}
	}
}
