/*
 * Pairs a sales order item with a decimal difference recorded when that item's allocation is
 * overridden.
 */
using System.Diagnostics.CodeAnalysis;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderItemOverridenAllocationRecord {
	public decimal Difference {
		get;
		set;
	}
	public SalesOrderItem SalesOrderItem {
		get;
		set;
	}
}
