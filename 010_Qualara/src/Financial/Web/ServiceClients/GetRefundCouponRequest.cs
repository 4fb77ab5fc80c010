/*
 * Request for a single refund coupon by its required int Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetRefundCouponRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
