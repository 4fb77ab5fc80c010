/*
 * Imported sales order line, tied to its parent order by identifier.
 */
using Qualara.SyncTool.Actions.BaseFinancialAction;

namespace Qualara.SyncTool.Actions.SalesOrderItemsImportAction
{
    public class ExternalSalesOrderItem : ExternalBaseFinancialItem
    {
        public string SalesOrderIdentifier;
    }
}
