/*
 * Request with no members; the type alone selects all product relation types.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllProductRelationTypesRequest : IRequest
{
}
