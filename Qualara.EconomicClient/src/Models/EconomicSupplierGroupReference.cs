/*
 * Refers to a supplier group by its number, with an optional name.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplierGroupReference : EconomicEntity
    {
        public int SupplierGroupNumber { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Sets only the number, so Name remains null.
        /// </summary>
        public static EconomicSupplierGroupReference Create(int supplierGroupNumber)
        {
            return new EconomicSupplierGroupReference { SupplierGroupNumber = supplierGroupNumber };
        }
    }
}
