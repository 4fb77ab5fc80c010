/*
 * Response shape holding a cost price calculation context with an available stock count and its
 * stock organizational unit.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCostPriceCalculationContextResult
    {
        public decimal AvailableStockCount { get; set; }
        /// <summary>
        /// null! only silences the nullable warning; the property stays null until a deserializer
        /// or caller assigns it.
        /// </summary>
        public ProductCostPriceCalculationContext CalculationContext { get; set; } = null!;
        public int StockOrganizationalUnitId { get; set; }
    }
}
