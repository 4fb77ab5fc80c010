/*
 * Collects, for one product, its category id, its optional cost price and manufacturer actor id,
 * and read-only lists of its search tag and supplier actor ids.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductDiscountInfo
    {
        public int CategoryId { get; set; }
        public decimal? CostPrice { get; set; }
        public int? ManufacturerActorId { get; set; }
        public int ProductId { get; set; }
        public IReadOnlyList<int> SearchTagIds { get; set; }
        public IReadOnlyList<int> SupplierActorIds { get; set; }
    }
}
