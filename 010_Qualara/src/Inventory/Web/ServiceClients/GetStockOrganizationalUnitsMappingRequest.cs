/*
 * An IRequest with no properties, so all instances carry identical data.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetStockOrganizationalUnitsMappingRequest : IRequest
	{
    }
}
