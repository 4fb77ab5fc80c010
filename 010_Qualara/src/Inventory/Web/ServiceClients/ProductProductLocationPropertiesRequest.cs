/*
 * Asks for a product's data in several product locations. The id list starts empty, and
 * PropertiesToLoad selects which data is returned.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductProductLocationPropertiesRequest
    {
        #region Instantiation

        public ProductProductLocationPropertiesRequest()
        {
            ProductLocationIds = new List<int>();
        }

        #endregion

        #region Public properties

        public IList<int> ProductLocationIds { get; set; }

        public ProductLocationDataPropertiesToLoad PropertiesToLoad { get; set; }

        #endregion
    }
}
