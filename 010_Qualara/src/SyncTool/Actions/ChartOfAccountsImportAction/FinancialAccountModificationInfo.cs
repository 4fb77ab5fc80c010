/*
 * Extends the base modification record with optional new closing and standard account ids.
 */
namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
    using Qualara.SyncTool.Sync.BaseClasses;

    public class FinancialAccountModificationInfo : BaseModificationInfo
    {
        public int? NewClosingAccountId { get; set; }
        public int? NewStandardAccountId { get; set; }
    }
}
