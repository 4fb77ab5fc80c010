
/*
 * Declares a purchase invoice as plain public fields. The nullable dates, rate and total stay null
 * when no value is given.
 */
namespace Qualara.SyncTool.Actions.PurchaseInvoicesImportAction
{
    public class ExternalPurchaseInvoice
    {
        public string SupplierIdentifier;
        public string SupplierInvoiceNumber;
        public DateTimeOffset? InvoiceDate;
        public DateTimeOffset? DueDate;
        public string CurrencyCode;
        public decimal? CurrencyRate;
        public decimal? ExpectedTotal;
        public string InternalNote;
    }
}
