/*
 * Describes a supplier with its contact, bank and identification fields. It nests the group
 * reference, cost account and remittance advice as objects rather than as bare numbers.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplier : EconomicEntity
    {
        public int SupplierNumber { get; set; }

        /// <summary>
        /// EconomicSupplierGroupReference.Create builds this from a group number alone.
        /// </summary>
        public EconomicSupplierGroupReference SupplierGroup { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        public string Zip { get; set; }

        public string City { get; set; }

        public string Phone { get; set; }

        public string BankAccount { get; set; }

        public string CorporateIdentificationNumber { get; set; }

        /// <summary>
        /// Holds the whole cost account entity, not only its number.
        /// </summary>
        public EconomicCostAccount CostAccount { get; set; }

        public string DefaultInvoiceText { get; set; }

        public EconomicRemittanceAdvice RemittanceAdvice { get; set; }
    }
}
