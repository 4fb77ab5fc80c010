/*
 * Asks for a product's properties in several organizational units. The id list starts empty, and
 * PropertiesToLoad selects which properties are returned.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductOrganizationalUnitPropertiesRequest
    {
        #region Instantiation

        public ProductOrganizationalUnitPropertiesRequest()
        {
            OrganizationalUnitIds = new List<int>();
        }

        #endregion

        #region Public properties

        public IList<int> OrganizationalUnitIds { get; set; }

        public ProductOrganizationalUnitPropertiesToLoad PropertiesToLoad { get; set; }

        #endregion
    }
}
