/*
 * Sort key for product instance lists. Both the property and the direction are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceSortInfo
    {
        #region Public properties

        public required ProductInstanceSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }

        #endregion
    }
}
