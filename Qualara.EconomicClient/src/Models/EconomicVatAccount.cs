/*
 * Describes a VAT account with its ledger account, name, rate, VAT type and code.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicVatAccount : EconomicEntity
    {
        public EconomicAccountReference Account { get; set; }

        public string Name { get; set; }

        public decimal RatePercentage { get; set; }

        public EconomicVatType VatType { get; set; }

        public string VatCode { get; set; }

        /// <summary>
        /// Copies only SelfUrl and VatCode into the lighter reference. Account, Name,
        /// RatePercentage and VatType are dropped from it.
        /// </summary>
        public EconomicVatAccountReference ToReference() {
            return new EconomicVatAccountReference
            {
                SelfUrl = SelfUrl,
                VatCode = VatCode
            };
        }
    }
}
