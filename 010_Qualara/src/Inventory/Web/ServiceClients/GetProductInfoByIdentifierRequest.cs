/*
 * Request looking up one product info by a required string identifier, optionally within an
 * organization unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfoByIdentifierRequest: IRequest
    {
        public required string Identifier { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
    }
}
