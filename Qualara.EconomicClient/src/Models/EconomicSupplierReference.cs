/*
 * Refers to a supplier by its number and exposes that number through IEconomicActorReference.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplierReference : EconomicEntity, IEconomicActorReference
    {
        public int SupplierNumber { get; set; }

        public int GetNumericIdentifier() {
            return SupplierNumber;
        }
    }
}
