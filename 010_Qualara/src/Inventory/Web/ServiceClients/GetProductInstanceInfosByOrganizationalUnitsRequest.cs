/*
 * Product instance counterpart of the product infos by organizational units request, taking a
 * required list of unit-to-entity keys.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceInfosByOrganizationalUnitsRequest: IRequest
    {
        public required IList<OrganizationalUnitToEntityKey> Keys { get; set; }
    }
}
