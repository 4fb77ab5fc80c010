/*
 * Refers to a VAT zone by its number, with a name and flags for customer and supplier use.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicVatZoneReference : EconomicEntity
    {
        public int VatZoneNumber { get; set; }

        public string Name { get; set; }

        public bool EnabledForCustomer { get; set; }

        public bool EnabledForSupplier { get; set; }

        /// <summary>
        /// Sets only the number, so Name is null and both flags are false.
        /// </summary>
        public static EconomicVatZoneReference Create(int vatZoneNumber)
        {
            return new EconomicVatZoneReference { VatZoneNumber = vatZoneNumber };
        }
    }
}
