/*
 * Refers to a unit by its number alone.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicUnitReference : EconomicEntity
    {
        public int UnitNumber { get; set; }
    }
}
