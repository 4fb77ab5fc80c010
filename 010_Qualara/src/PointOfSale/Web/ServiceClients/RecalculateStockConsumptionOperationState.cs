/*
 * Operation states. Unknown is 0, so a default value reads as Unknown.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RecalculateStockConsumptionOperationState
	{
		Unknown = 0,
		InProgress,
		Success,
		Cancelled,
		Error
	}
}
