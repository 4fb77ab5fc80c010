/*
 * Extends the blocking refund coupon contract with task-returning forms for creating and
 * cancelling a sale's refund coupon payment; each reports its own result code type in the Response
 * rather than Unit.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRefundCouponsApiServiceAsyncClient : IRefundCouponsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CancelSaleRefundCouponPaymentResultCode>> CancelSaleRefundCouponPaymentAsync(CancelSaleRefundCouponPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CreateRefundCouponPaymentResultCode>> CreateSaleRefundCouponPaymentAsync(CreateSaleRefundCouponPaymentCommand command);
}
