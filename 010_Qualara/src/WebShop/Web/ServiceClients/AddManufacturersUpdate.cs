/*
 * A webshop-category model update holding a list of manufacturer ids and an organizational unit
 * id; the required modifier makes callers set both.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class AddManufacturersUpdate : IModelUpdateContract<WebshopCategory>
    {
        public required List<int> ManufacturerIds { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
