using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a user's mobile pay merchant vat number
public class GetMobilePayMerchantVatNumberRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Optional, so a request can leave the organizational unit out entirely instead of sending a
    /// value.
    /// </summary>
    public ApiContract.Optional<int> OrganizationalUnitId { get; set; }
}
