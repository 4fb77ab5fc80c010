/*
 * Command carrying the sale, the payment to refund and the amount for a Vipps e-payment refund.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RegisterSaleVippsEPaymentRefundCommand : ICommand
{
	public required decimal Amount { get; set; }

	public required int PaymentToRefundId { get; set; }

	public required int SaleId { get; set; }
}
