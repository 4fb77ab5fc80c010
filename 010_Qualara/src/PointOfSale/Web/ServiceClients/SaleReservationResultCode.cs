/*
 * Reservation outcomes numbered 1 to 3, with Success as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleReservationResultCode
	{
		Success = 1,
		NoStockAppendixId,
		IncorrectSaleState
	}
}
