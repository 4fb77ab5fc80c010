/*
 * Request with no members, so the type alone identifies what is being asked for.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest : IRequest
{
}
