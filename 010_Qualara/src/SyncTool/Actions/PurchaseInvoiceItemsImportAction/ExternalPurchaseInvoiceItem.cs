using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.PurchaseInvoiceItemsImportAction
{
    public class ExternalPurchaseInvoiceItem : ExternalBaseFinancialItem
    {
        /// <summary>
        /// Supplier identifier - e.g. supplier-number
        /// </summary>
        public string SupplierIdentifier;

        /// <summary>
        /// Together with SupplierIdentifier, this links the item to its invoice.
        /// </summary>
        public string SupplierInvoiceNumber;
    }
}
