/*
 * Result values numbered from 1: Success is 1 and the three not-found cases are 2 to 4.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum OfflineStoreSaleResultKind
	{
		Success = 1,
		PaymentTypeNotFound = 2,
		CashRegisterNotFound = 3,
		ProductNotFound = 4
	}
}
