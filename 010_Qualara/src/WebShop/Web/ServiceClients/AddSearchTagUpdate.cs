/*
 * A webshop-category model update with an organizational unit id and a list of search tag ids,
 * both required when the object is initialized.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class AddSearchTagUpdate : IModelUpdateContract<WebshopCategory>
    {
        public required int OrganizationalUnitId { get; set; }
        public required List<int> SearchTagIds { get; set; }
    }
}
