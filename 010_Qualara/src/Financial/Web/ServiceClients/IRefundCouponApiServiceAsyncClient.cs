/*
 * Adds an awaitable version of every refund coupon operation from the synchronous client it
 * extends. Each one wraps the same Response type in a Task, so an implementer supplies both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRefundCouponApiServiceAsyncClient : IRefundCouponApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateRefundCouponWithdrawResult>> CreateRefundCouponWithdrawAsync(CreateRefundCouponWithdrawCommand command);

    [MustUseReturnValue]
    Task<Response<DiscardRefundCouponWithdrawResultCode>> DiscardRefundCouponWithdrawAsync(DiscardRefundCouponWithdrawCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<RefundCoupon>>> GetRefundCouponAsync(GetRefundCouponRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<RefundCoupon>>> GetRefundCouponByIdentifierAsync(GetRefundCouponByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Response<RefundCouponPagedResult>> GetRefundCouponPageAsync(GetRefundCouponPageRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<RefundCoupon>>> GetRefundCouponsAsync(GetRefundCouponsRequest request);

    [MustUseReturnValue]
    Task<Response<List<RefundCoupon>>> LookupRefundCouponsAsync(LookupRefundCouponsRequest request);

    [MustUseReturnValue]
    Task<Response<int>> RegisterRefundCouponAsync(RegisterRefundCouponCommand command);
}
