/*
 * Summary of stock consumption adjustment requisitions: the latest requisition, the latest failed
 * one and the number still pending.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class FinancialStockConsumptionAdjustmentsRequisitionSummary
	{
		public StockConsumptionAdjustmentRequisitionDescriptor LastFailedRequisition { get; set; }

		public StockConsumptionAdjustmentRequisitionDescriptor LastRequisition { get; set; }

		public int PendingRequisitionsCount { get; set; }
	}
}
