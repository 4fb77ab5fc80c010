/*
 * Recalculation outcomes numbered 1 to 5, with NoAction first; 0 matches none.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RecalculateStockConsumptionResultCode
	{
		NoAction = 1,
		AutomaticallyCorrected,
		CannotCorrect,
		DifferenceBelowThreshold,
		Error
	}
}
