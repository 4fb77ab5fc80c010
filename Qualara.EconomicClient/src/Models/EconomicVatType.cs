/*
 * Describes a VAT type by its number and name.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicVatType : EconomicEntity
    {
        public int VatTypeNumber { get; set; }

        public string Name { get; set; }
    }
}
