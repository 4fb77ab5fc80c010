/*
 * Data contract linking a product, by ProductId, to an optional sales order item state, given as
 * an object and as an id; the debugger shows its Id.
 */
using System.Diagnostics;


namespace Qualara.Financial.Web.ServiceClients
{
	[DebuggerDisplay("FinancialProductConfiguration Id={Id}")]
	public class FinancialProductConfiguration
	{
		public int Id { get; set; }

		public int ProductId { get; set; }

		public SalesOrderItemState? SalesOrderItemState { get; set; }

		public int? SalesOrderItemStateId { get; set; }
	}
}
