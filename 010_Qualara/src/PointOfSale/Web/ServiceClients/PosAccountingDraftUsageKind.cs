/*
 * Usage kinds with the values 1, 2 and 4, each a distinct single bit.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PosAccountingDraftUsageKind
	{
		UseInCashRegister = 1,
		UseInSettlement = 2,
		UseInRecalculateStockConsumptionOperation = 4
	}
}
