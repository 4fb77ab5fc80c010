/*
 * Describes a product group by its number and name, as nested in EconomicProduct.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicProductGroup: EconomicEntity
    {
        public int ProductGroupNumber { get; set; }

        public string Name { get; set; }
    }
}
