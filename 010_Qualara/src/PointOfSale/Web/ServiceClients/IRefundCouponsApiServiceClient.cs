/*
 * Declares blocking creation and cancellation of a sale refund coupon payment, each returning its
 * own result code type in a Response; the async client interface inherits both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRefundCouponsApiServiceClient
{
    [MustUseReturnValue]
    Response<CancelSaleRefundCouponPaymentResultCode> CancelSaleRefundCouponPayment(CancelSaleRefundCouponPaymentCommand command);

    [MustUseReturnValue]
    Response<CreateRefundCouponPaymentResultCode> CreateSaleRefundCouponPayment(CreateSaleRefundCouponPaymentCommand command);
}
