/*
 * Declares the synchronous refund coupon client. It covers creating and discarding coupon
 * withdrawals, registering coupons, and reading them singly, by identifier, by page or as lists.
 * Every call takes one request or command object and returns a Response wrapper.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRefundCouponApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateRefundCouponWithdrawResult> CreateRefundCouponWithdraw(CreateRefundCouponWithdrawCommand command);

    [MustUseReturnValue]
    Response<DiscardRefundCouponWithdrawResultCode> DiscardRefundCouponWithdraw(DiscardRefundCouponWithdrawCommand command);

    [MustUseReturnValue]
    Response<GetResult<RefundCoupon>> GetRefundCoupon(GetRefundCouponRequest request);

    [MustUseReturnValue]
    Response<GetResult<RefundCoupon>> GetRefundCouponByIdentifier(GetRefundCouponByIdentifierRequest request);

    [MustUseReturnValue]
    Response<RefundCouponPagedResult> GetRefundCouponPage(GetRefundCouponPageRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<RefundCoupon>> GetRefundCoupons(GetRefundCouponsRequest request);

    [MustUseReturnValue]
    Response<List<RefundCoupon>> LookupRefundCoupons(LookupRefundCouponsRequest request);

    [MustUseReturnValue]
    Response<int> RegisterRefundCoupon(RegisterRefundCouponCommand command);
}
