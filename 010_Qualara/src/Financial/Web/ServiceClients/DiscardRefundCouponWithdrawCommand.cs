/*
 * Request to discard one withdrawal from a refund coupon; both ids must be set, and the result is
 * a bare outcome code.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardRefundCouponWithdrawCommand : ICommandWithResult<DiscardRefundCouponWithdrawResultCode>
{
    public required int RefundCouponId { get; set; }
    public required int RefundCouponWithdrawId { get; set; }
}
