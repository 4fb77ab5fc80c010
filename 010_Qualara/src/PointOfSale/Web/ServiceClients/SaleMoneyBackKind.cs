/*
 * Money-back kinds with explicit values 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleMoneyBackKind
	{
		CashBack = 1,
		DebtorAccount = 2,
		RefundCoupon = 3
	}
}
