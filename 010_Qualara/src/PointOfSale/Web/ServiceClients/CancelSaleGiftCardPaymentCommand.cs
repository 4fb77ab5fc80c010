/*
 * Command that cancels a gift card payment on a sale.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Both ids are required, and both result interfaces name CancelSaleGiftCardPaymentResultCode as
/// the declared result.
/// </summary>
public class CancelSaleGiftCardPaymentCommand : ICommandWithResult<CancelSaleGiftCardPaymentResultCode>, ICommand, IRequest, IPolymorphicModel, IReturnResultContract<CancelSaleGiftCardPaymentResultCode>
{
    public required int SaleId { get; set; }
    public required int SalePaymentId { get; set; }
}
