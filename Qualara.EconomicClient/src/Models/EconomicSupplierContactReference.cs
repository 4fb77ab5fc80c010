/*
 * Refers to a supplier contact by its number alone.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplierContactReference : EconomicEntity
    {
        public int SupplierContactNumber { get; set; }
    }
}
