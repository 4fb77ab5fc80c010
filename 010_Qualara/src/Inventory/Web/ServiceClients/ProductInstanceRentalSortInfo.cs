/*
 * Sort key for rental lists. Both members are required, so any object initializer must set the
 * property and the direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceRentalSortInfo
    {
        #region Public properties

        public required ProductInstanceRentalSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }

        #endregion
    }
}
