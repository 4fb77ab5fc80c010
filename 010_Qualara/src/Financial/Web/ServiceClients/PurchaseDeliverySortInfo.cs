/*
 * Sort request for purchase deliveries; both members are required, so every object initializer
 * must set them.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class PurchaseDeliverySortInfo
	{
		public required PurchaseDeliverySortProperty Property { get; set; }

		public required SortDirection SortDirection { get; set; }
	}
}
