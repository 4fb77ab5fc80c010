/*
 * A webshop-category model update naming one inventory category, a list of product ids and an
 * organizational unit, all three required by object initializers.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class AddInventoryCategoryProductsUpdate : IModelUpdateContract<WebshopCategory>
    {
        public required int InventoryCategoryId { get; set; }
        public required List<int> InventoryProductIds { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
