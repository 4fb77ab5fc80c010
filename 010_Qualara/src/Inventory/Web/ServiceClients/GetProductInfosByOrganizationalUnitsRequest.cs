/*
 * Request for product infos addressed by a required list of OrganizationalUnitToEntityKey values
 * instead of a single shared unit ID.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfosByOrganizationalUnitsRequest: IRequest
    {
        public required IList<OrganizationalUnitToEntityKey> Keys { get; set; }
    }
}
