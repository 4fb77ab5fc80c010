/*
 * Holds a reserved quantity for one stock item in an organizational unit, together with a list of
 * detail rows.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemReservedSummary
    {
        public StockItemReservedSummary()
        {
            // Starts empty, so details can be added without a null check.
            Details = new List<StockItemReservedSummaryDetails>();
        }

        public IList<StockItemReservedSummaryDetails> Details { get; set; }

        public decimal ReservedQuantity { get; set; }

        public StockItemAndOrganizationalUnit StockItemAndOrganizationalUnit { get; set; } = default!;
    }
}
