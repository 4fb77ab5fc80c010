/*
 * A filter with three criteria, each wrapped in Optional: a stock draft id and lists of category
 * and location ids.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;


namespace Qualara.Inventory.Web.ServiceClients
{
	public class ReservationsFilter
	{
        public Optional<int> OnlyProductsFromStockDraftId { get; set; }
        public Optional<System.Collections.Generic.IList<int>> ProductCategoryIds { get; set; }
        public Optional<System.Collections.Generic.IList<int>> ProductLocationIds { get; set; }
    }
}
