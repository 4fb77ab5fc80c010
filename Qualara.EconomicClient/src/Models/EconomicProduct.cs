/*
 * Describes a product with its identifiers, name and description, and its cost and sales prices as
 * decimals.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicProduct: EconomicEntity
    {
        public string BarCode { get; set; }

        public decimal CostPrice { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nests the whole product group entity rather than just a group number.
        /// </summary>
        public EconomicProductGroup ProductGroup { get; set; }

        public string ProductNumber { get; set; }

        public decimal SalesPrice { get; set; }
    }
}
