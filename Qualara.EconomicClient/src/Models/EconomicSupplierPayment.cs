/*
 * A supplier payment entry that names the supplier and may carry a supplier invoice number.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplierPayment : EconomicEntryBase
    {
        /// <summary>
        /// Sets EntryType here, so every instance starts out tagged as supplierPayment.
        /// </summary>
        public EconomicSupplierPayment()
        {
            EntryType = EconomicEntryType.supplierPayment;
        }

        /// <summary>
        /// This is nullable, so a payment may have no invoice number at all.
        /// </summary>
        public int? SupplierInvoiceNumber { get; set; }

        public EconomicSupplierReference Supplier { get; set; }
    }
}
