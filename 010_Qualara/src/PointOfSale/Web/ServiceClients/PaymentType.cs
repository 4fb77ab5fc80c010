/*
 * Payment methods numbered 1 to 12 by position, so inserting a member shifts the number of every
 * later one.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PaymentType
	{
		Cash = 1,
		CreditCard,
		MobilePay,
		DebtorAccount,
		GiftCard,
		RefundCoupon,
		ForeignCurrency,
		Voucher,
		NotIntegrated,
		LoyaltyPoints,
		VippsEPayment,
		VippsEPaymentRefund
	}
}
