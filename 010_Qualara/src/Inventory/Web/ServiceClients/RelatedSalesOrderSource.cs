/*
 * Describes one sales order by id, type id, date and state, with a list of product ids that the
 * constructor starts as an empty list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RelatedSalesOrderSource
	{
		public DateTimeOffset Date { get; set; }
		public System.Collections.Generic.IList<int> ProductIds { get; set; }
		public RelatedSalesOrderState RelatedSalesOrderState { get; set; }
		public int SalesOrderId { get; set; }
		public int SalesOrderTypeId { get; set; }

		public RelatedSalesOrderSource()
		{
			ProductIds = new System.Collections.Generic.List<int>();
		}
	}
}
