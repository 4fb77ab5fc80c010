/*
 * Command that cancels a coupon payment, identified by a sale id and a payment id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Both ids are required, and both result interfaces name CancelSaleRefundCouponPaymentResultCode
/// as the declared result.
/// </summary>
public class CancelSaleRefundCouponPaymentCommand : ICommandWithResult<CancelSaleRefundCouponPaymentResultCode>, ICommand, IRequest, IPolymorphicModel, IReturnResultContract<CancelSaleRefundCouponPaymentResultCode>
{
    public required int SaleId { get; set; }
    public required int SalePaymentId { get; set; }
}
