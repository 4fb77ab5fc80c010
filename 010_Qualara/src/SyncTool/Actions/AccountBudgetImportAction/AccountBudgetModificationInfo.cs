/*
 * Extends the base modification info with a map from dates to integer period ids.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.AccountBudgetImportAction {
    public class AccountBudgetModificationInfo : BaseModificationInfo {
        public Dictionary<DateTime, int> DateToPeriodId = new();
    }
}
