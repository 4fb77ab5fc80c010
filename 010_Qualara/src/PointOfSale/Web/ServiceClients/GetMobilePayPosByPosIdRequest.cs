/*
 * Request model carrying only the POS id; it is marked IRequest and IPolymorphicModel like the
 * other request models here.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a list of MobilePayStores 
public class GetMobilePayPosByPosIdRequest :
    IRequest,
    IPolymorphicModel
{
    public required Guid PosId { get; set; }
}
