/*
 * Lists stock entries with a quantity for each, plus a remainder. The constructor starts the item
 * list empty.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryActualAvailability
    {
        public StockEntryActualAvailability()
        {
            AvailabilityItems = new List<StockEntryActualAvailabilityItem>();
        }

        public IList<StockEntryActualAvailabilityItem> AvailabilityItems { get; set; }

        public decimal Remainder { get; set; }
    }
}
