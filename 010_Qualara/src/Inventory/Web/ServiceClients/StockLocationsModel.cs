/*
 * Lists product locations with a HasMore flag. The constructor starts the list empty.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockLocationsModel
    {
        public StockLocationsModel()
        {
            StockLocations = new List<ProductLocation>();
        }

        public bool HasMore { get; set; }

        public IList<ProductLocation> StockLocations { get; set; }
    }
}
