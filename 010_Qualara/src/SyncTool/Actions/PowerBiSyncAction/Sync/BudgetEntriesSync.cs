namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// fact_budget_entries: the financial-account budget per period part (the figures of the Accounting client's
	/// FinancialAccountBudgetView: amount per account and FinancialPeriodPart, whose period belongs to an accounting
	/// meta). Replaced whole; budgets are small. The tables (FinancialAccountBudgetEntries, FinancialPeriodParts,
	/// FinancialPeriods) and their columns are named after those client types and not confirmed against a database.
	/// </summary>
	internal class BudgetEntriesSync : SourceQuerySync
	{
		public override string EntityName => "fact_budget_entries";

		public BudgetEntriesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			Log("Querying budget entries (full replace)...");
			var dt = Read(Staging(("id", typeof(int)), ("metadata_record_id", typeof(int)), ("ou_id", typeof(int)), ("account_number", typeof(int)),
					("period_part_id", typeof(int)), ("period_start_date", typeof(System.DateTime)), ("period_end_date", typeof(System.DateTime)),
					("period_display_name", typeof(string)), ("amount", typeof(decimal)), ("created_at", typeof(System.DateTimeOffset)),
					("updated_at", typeof(System.DateTimeOffset))), $@"
				SELECT b.Id, fp.MetadataRecordId, b.OrganizationalUnitId, acc.Number,
					pp.Id, {ServerDate("pp.StartDate")}, {ServerDate("pp.EndDate")}, pp.DisplayName,
					b.Amount, b.CreatedInfo_ModifiedAt, ISNULL(b.UpdatedInfo_ModifiedAt, b.CreatedInfo_ModifiedAt)
				FROM {T("Accounting", "FinancialAccountBudgetEntries")} b
				INNER JOIN {T("Accounting", "Accounts")} acc ON acc.Id = b.FinancialAccount_Id
				INNER JOIN {T("Accounting", "FinancialPeriodParts")} pp ON pp.Id = b.FinancialPeriodPart_Id
				INNER JOIN {T("Accounting", "FinancialPeriods")} fp ON fp.Id = pp.PeriodId
				WHERE 1 = 1 {OuFilter("b.OrganizationalUnitId")}");
			using var azure = OpenAzureSql();
			return BulkReplace(azure, dt, "fact_budget_entries");
		}
	}
}
