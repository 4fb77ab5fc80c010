/*
 * Request for one refund coupon by its required numeric identifier.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetRefundCouponByIdentifierRequest : IRequest
    {
        public required int NumericIdentifier { get; set; }
    }
}
