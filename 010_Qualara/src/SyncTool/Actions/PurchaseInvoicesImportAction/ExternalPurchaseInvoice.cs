/*
 * Holds one purchase invoice as plain public fields. The supplier and invoice number identify it,
 * while the nullable dates, currency rate and expected total can stay null when a value is absent.
 */
using Qualara.SyncTool.Common;
using System;

namespace Qualara.SyncTool.Actions.PurchaseInvoicesImportAction
{
    public class ExternalPurchaseInvoice
    {
        /// <summary>
        /// Supplier identifier - e.g. supplier-number
        /// </summary>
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
