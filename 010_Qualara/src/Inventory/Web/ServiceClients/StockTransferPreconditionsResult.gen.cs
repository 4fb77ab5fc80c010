/*
 * Wraps the InstanceWithNotBookedTransfer returned by a stock transfer precondition check.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class StockTransferPreconditionsResult
	{
		public InstanceWithNotBookedTransfer InstanceWithNotBookedTransfer { get; set; }
	}
}
