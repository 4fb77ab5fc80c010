/*
 * Source of a cost: the cost product with nullable instance and variant ids, its unit, location
 * and instance, a decimal quantity and total, an Optional external reference and flags for
 * exclusion from stock value and part sale.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CostSource
    {
        public int CostProductId { get; set; }
        public int? CostProductInstanceId { get; set; }
        public int? CostProductVariantId { get; set; }
        public string DisplayName { get; set; }

        public Qualara.Core.Contract.Api.Optional<ExternalStockEntryReference> ExternalReference { get; set; }

        public bool IsExcludedFromStockValue { get; set; }
        public bool IsPartSale { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int ProductInstanceId { get; set; }
        public int ProductLocationId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Total { get; set; }
    }
}
