/*
 * Acquisition planning outcomes numbered 1 to 4, with Success as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PlanSaleAcquisitionResultCode
	{
		Success = 1,
		IncorrectSaleState,
		SaleInDelivery,
		SaleDelivered
	}
}
