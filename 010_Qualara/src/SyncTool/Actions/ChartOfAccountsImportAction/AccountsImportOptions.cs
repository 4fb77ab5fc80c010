/*
 * Adds accounts-import settings to the shared OLE DB import options: account type and kind strings
 * plus an organizational unit, all plain settable strings.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
	public class AccountsImportOptions : BaseOleDbImportOptions
	{
		public string IntervalAccountType { get; set; }
		public string SumFromAccountType { get; set; }
		public string ProfitAndLossAccountKind { get; set; }
		public string BalanceSheetAccountKind { get; set; }
		public string TextAccountKind { get; set; }
		public string OrganizationalUnit { get; set; }
	}
}
