/*
 * Request with no properties; its type alone identifies the metadata call.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GetPointOfSaleMetadataRequest :
    IRequest,
    IPolymorphicModel
{
}
