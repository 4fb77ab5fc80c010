/*
 * Extends the base external financial item with an invoice identifier field.
 */
namespace Qualara.SyncTool.Actions.InvoiceItemsImportAction
{
    public class ExternalInvoiceItem : BaseFinancialAction.ExternalBaseFinancialItem
    {
        public string InvoiceIdentifier;
    }
}
