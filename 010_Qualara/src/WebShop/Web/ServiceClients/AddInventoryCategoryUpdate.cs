/*
 * A webshop-category model update holding an inventory category id and an organizational unit id,
 * both of which an initializer must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class AddInventoryCategoryUpdate : IModelUpdateContract<WebshopCategory>
    {
        public required int InventoryCategoryId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
