using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Return a single MobilePayStore identified by its id.
public class GetMobilePayStoreRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the single MobilePayStore to return.
    /// </summary>
    public required int Id { get; set; }
}
