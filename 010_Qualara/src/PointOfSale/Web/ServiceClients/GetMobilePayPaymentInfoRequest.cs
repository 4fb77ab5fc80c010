using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns the mobile pay payment info by a mobile pay payment id.
public class GetMobilePayPaymentInfoRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required, so a request cannot be built without the payment id; the default Guid is still
    /// accepted.
    /// </summary>
    public required Guid MobilePayPaymentId { get; set; }
}
