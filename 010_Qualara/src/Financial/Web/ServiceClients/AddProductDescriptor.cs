/*
 * One product entry for AddProductsToSalesOrderCommand; it has the members of
 * AddProductToSalesOrderCommand except SalesOrderId, and here Product is nullable and not
 * required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductDescriptor
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public ProductDescriptorParameter? Product { get; set; }
        public Optional<decimal> Quantity { get; set; }
        public Optional<int> VariantId { get; set; }
    }
}
